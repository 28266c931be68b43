/*
 * Steers toward the centre of nearby allies. It averages the world positions of allies within
 * CohesionRadius and returns a vector of length CohesionWeight pointing from this object to that
 * average, projected onto XZ.
 */
using UnityEngine;

class CohesionComponent : MovementBehaviour
{
    public float CohesionRadius;
    public float CohesionWeight;

    public override Vector2 CalculateMovementDirection()
    {
        {
            int numFriends = 0;

            Vector3 averageFriendPos = Vector3.zero;
            foreach (Character c in Character.GetCharacters(TeamRelation.Ally, CohesionRadius))
            {
                averageFriendPos += c.transform.position;
                numFriends++;
            }

            Vector3 retVal = Vector3.zero;
            // With no allies there is no average position to steer toward, so there is no pull.
            if (numFriends > 0)
            {
                // Example: allies at (2,0,0) and (4,0,2) sum to (6,0,2) and average to (3,0,1).
                averageFriendPos *= 1.0f / numFriends;
            }
            else return Vector2.zero;

            retVal = averageFriendPos - this.transform.position;
            // Normalizing makes the pull independent of distance and ally count. Height is dropped
            // after normalizing, so the XZ length falls below CohesionWeight when heights differ.
            retVal = retVal.normalized * CohesionWeight;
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
        float retVal = (CohesionRadius - distance) / (CohesionRadius);
        return retVal;
    }

    public override float CalculateAndGetImportanceValue()
    {
        CurrentImportanceValue = 1;
        return CurrentImportanceValue;
    }
}
