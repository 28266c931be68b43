/*
 * Steers away from obstacles within EffectRadius. It sums unit vectors pointing from each obstacle
 * to this object, normalizes the sum, and scales it by the square root of the count and by
 * EffectWeight.
 */
using UnityEngine;

class ObstacleAvoidance : MovementBehaviour
{
    public float EffectRadius;
    public float EffectWeight;

    public override Vector2 CalculateMovementDirection()
    {
        var effect = new Vector3(0,0);
        {
            int count = 0;

            foreach (Obstacle obstacle in Character.GetObstacles(EffectRadius))
            {
                Vector3 dir = obstacle.transform.position - transform.position;
                effect += -dir.normalized;
                count++;
            }

            // Example: four obstacles give length 2 × EffectWeight before height is dropped; with
            // none, the zero vector stays zero.
            Vector3 retVal = effect.normalized * EffectOfCount(count) * EffectWeight;
            return new Vector2(retVal.x, retVal.z);
        }
    }

    protected override void OnStart()
    {

    }

    float EffectOfCount(int count)
    {
        return Mathf.Sqrt(count);
    }

    public override float CalculateAndGetImportanceValue()
    {
        CurrentImportanceValue = 1;
        return CurrentImportanceValue;
    }
}
