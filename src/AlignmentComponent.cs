/*
 * Steers toward the average heading of nearby allies. Each ally's velocity direction is added,
 * weighted by its speed capped at 1. The normalized sum is scaled by the square root of the ally
 * count and by AlignmentWeight.
 */
using UnityEngine;


class AlignmentComponent : MovementBehaviour
{

    public float AlignmentRadius;
    public float AlignmentWeight;

    public override Vector2 CalculateMovementDirection()
    {
        var effectOfFriends = new Vector2(0, 0);
        {
            int numFriends = 0;

            foreach (Character c in Character.GetCharacters(TeamRelation.Ally, AlignmentRadius))
            {
                var effectMag = c.Velocity.magnitude;
                effectOfFriends += c.Velocity.normalized * Mathf.Min(effectMag, 1.0f);
                numFriends++;
            }

            // Example: four allies give sqrt(4) = 2, so the result has length 2 × AlignmentWeight;
            // with no allies the zero sum stays zero.
            var retVal = effectOfFriends.normalized * EffectOfFriendCount(numFriends) * AlignmentWeight;
            // A character moving slower than 0.1 gets no alignment pull, so this effect alone does
            // not start it moving.
            if (Character.Velocity.magnitude < 0.1f) retVal = Vector2.zero;
            return retVal;
        }
    }

    protected override void OnStart()
    {

    }

    float EffectOfFriendCount(int friendCount)
    {
        return Mathf.Sqrt(friendCount);
    }

    public override float CalculateAndGetImportanceValue()
    {
        CurrentImportanceValue = 1;
        return CurrentImportanceValue;
    }
}
