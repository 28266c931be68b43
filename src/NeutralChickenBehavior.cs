/*
 * Lets a character join a chicken group once. DoJob looks for characters with relation
 * TeamRelation.Neutral within ConversionRadius and takes the team of the first one in
 * ChickenGroupA or ChickenGroupB.
 */
using UnityEngine;

class NeutralChickenBehavior : AIBehaviour
{
    public float ConversionRadius = 5;
    private bool _converted;

    public override void DoJob()
    {
        // After one conversion DoJob returns at once, so the team changes at most once.
        if (_converted)
            return;
        foreach (Character character in Character.GetCharacters(TeamRelation.Neutral, ConversionRadius))
        {
            if (character.Team == Team.ChickenGroupA || character.Team == Team.ChickenGroupB)
            {
                var previousTeam = Character.Team;
                Character.Team = character.Team;
                Debug.Log("Converted to " + Character.Team + " from " + previousTeam);
                _converted = true;
                // Stops at the first matching character, so later ones cannot override the choice.
                break;
            }
        }
    }

    public override float CalculateAndGetImportanceValue()
    {
        CurrentImportanceValue = 1;
        return CurrentImportanceValue;
    }

    protected override void OnStart()
    {
        
    }
}
