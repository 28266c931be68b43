/*
 * Raises the character's speed cap sixfold for one second when a character with relation
 * TeamRelation.Scared comes within PanicRadius, then restores it.
 */
using UnityEngine;

class PanicBehaviour : AIBehaviour
{
    public float PanicRadius;
    private float _panicTimer;
    public override void DoJob()
    {
        // Captured before the decrement, so ExitPanicMode runs only on the step the timer crosses
        // below zero.
        var inPanic = _panicTimer > 0;
        _panicTimer -= Time.fixedDeltaTime;
        // While idle the timer keeps going negative, so the threat check runs every step. If a
        // threat is still close when panic ends, panic restarts in the same call.
        if (_panicTimer < 0)
        {
            if (inPanic) ExitPanicMode();
            foreach (Character character in Character.GetCharacters(TeamRelation.Scared, PanicRadius))
            {
                if ((character.transform.position - transform.position).magnitude < PanicRadius)
                {
                    EnterPanicMode();
                    break;
                }
            }
        }
        else if(_panicTimer > 0)
        {
            Debug.DrawRay(Character.transform.position, Character.LookDir, Color.red);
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

    void EnterPanicMode()
    {
        _panicTimer = 1; // 1 second of panic
        // Scaled from BaseMaxSpeed rather than the current cap, so re-entering panic does not
        // compound the boost.
        Character.MaximumSpeed = Character.BaseMaxSpeed*6;
    }

    void ExitPanicMode()
    {
        _panicTimer = 0;
        Character.MaximumSpeed = Character.BaseMaxSpeed;
    }
}
