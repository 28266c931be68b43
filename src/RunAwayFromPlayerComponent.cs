/*
 * Steers away from characters with relation TeamRelation.Scared within EffectRadius. Each one adds
 * a unit vector pointing away from it, weighted linearly by closeness. The sum is not normalized;
 * it is scaled by the square root of the count and by EffectWeight.
 */
using UnityEngine;

class RunAwayFromPlayerComponent : MovementBehaviour
{
    public float EffectRadius;
    public float EffectWeight;

    public override Vector2 CalculateMovementDirection()
    {
        var effectOfScaryCharacters = new Vector3(0, 0);
        {
            int numScaryCharacters = 0;

            foreach (Character character in Character.GetCharacters(TeamRelation.Scared, EffectRadius))
            {
                Vector3 dir = (character.transform.position - transform.position);
                effectOfScaryCharacters += -dir.normalized * EffectOfDistance(dir.magnitude);
                numScaryCharacters++;
            }

            // Example: two threats in the same direction, each weighted 0.6, sum to 1.2; times
            // sqrt(2) ≈ 1.41 that is about 1.7 × EffectWeight.
            Vector3 retVal = effectOfScaryCharacters * EffectOfScaryCharacterCount(numScaryCharacters) * EffectWeight;
            return new Vector2(retVal.x, retVal.z);
        }
    }

    protected override void OnStart()
    {

    }

    float EffectOfScaryCharacterCount(int scaryCharacterCount)
    {
        return Mathf.Sqrt(scaryCharacterCount);
    }

    float EffectOfDistance(float distance)
    {
        // Weight 1 at distance 0 and 0 at EffectRadius. Example: a radius of 10 and a distance of
        // 4 give 0.6.
        float retVal = (EffectRadius-distance)/(EffectRadius);
        return retVal;
    }

    public override float CalculateAndGetImportanceValue()
    {
        CurrentImportanceValue = 1;
        return CurrentImportanceValue;
    }
}
