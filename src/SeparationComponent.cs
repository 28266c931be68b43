/*
 * Pushes away from allies within SeparationRadius. Each ally adds a unit vector pointing away from
 * it, weighted by squared closeness. The sum is then normalized, so its length is only sqrt(count)
 * × SeparationWeight.
 */
using UnityEngine;


class SeparationComponent : MovementBehaviour
{
    public float SeparationRadius;
    public float SeparationWeight;

    public override Vector2 CalculateMovementDirection()
    {
        var effectOfFriends = new Vector3(0,0);
        {
            int numFriends = 0;

            foreach (Character c in Character.GetCharacters(TeamRelation.Ally, SeparationRadius))
            {
                Vector3 dir = (c.transform.position - transform.position);
                effectOfFriends += -dir.normalized * EffectOfDistance(dir.magnitude);
                numFriends++;
            }

            // Because of normalization, the distance weights change only the direction, not the
            // strength.
            Vector3 retVal = effectOfFriends.normalized* EffectOfFriendCount(numFriends)* SeparationWeight;
            return new Vector2(retVal.x, retVal.z);
        }
    }

    protected override void OnStart()
    {

    }

    float EffectOfFriendCount(int friendCount)
    {
        return Mathf.Sqrt(friendCount);
    }

    float EffectOfDistance(float distance)
    {
        float retVal = (SeparationRadius - distance) / (SeparationRadius);
        // Squaring favours near allies. Example: a radius of 4 and a distance of 1 give 0.75² =
        // 0.5625, while a distance of 3 gives 0.0625.
        return retVal * retVal;
    }

    public override float CalculateAndGetImportanceValue()
    {
        CurrentImportanceValue = 1;
        return CurrentImportanceValue;
    }
}
