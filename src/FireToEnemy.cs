/*
 * AI behaviour that aims the sibling Weapon at an enemy. Think clears Fire and the importance
 * value. If no character with relation TeamRelation.Scared is within MinDistanceToInhibit, it
 * takes an enemy within CheckRadius and raises importance to 700. DoJob then sets Fire and the
 * target's XZ position on the weapon. It relies on AIController calling Think before
 * CalculateAndGetImportanceValue and DoJob.
 */
using UnityEngine;

[RequireComponent(typeof (Weapon))]
internal class FireToEnemy : AIBehaviour
{
    public float CheckRadius=2;
    public float MinDistanceToInhibit = 5f;
    private Weapon _weapon;
    private bool _mustFireToTarget;
    private Character _currentEnemy;

    protected override void OnStart()
    {
        _weapon = GetComponent<Weapon>();
    }

    public override float CalculateAndGetImportanceValue()
    {
        // Returns the value set by Think earlier in the same step.
        return CurrentImportanceValue;
    }

    public override void Think()
    {
        CurrentImportanceValue = 0;
        _currentEnemy = null;

        // Cleared every step, so the weapon stops unless DoJob sets Fire again.
        _weapon.Fire = false;
        bool scared = false;
        foreach (Character character in Character.GetCharacters(TeamRelation.Scared, MinDistanceToInhibit))
        {
            if ((character.transform.position - transform.position).magnitude < MinDistanceToInhibit)
            {
                scared = true;
                break;
            }
        }
        if (!scared)
        {
            foreach (Character character in Character.GetCharacters(TeamRelation.Enemy, CheckRadius))
            {
                // 700 far outweighs the importance of 1 that the movement behaviours use, which
                // pushes their shares below AIController's 5% cutoff.
                CurrentImportanceValue = 700f;
                _mustFireToTarget = true;
                // When several enemies are in range, the last one enumerated becomes the target.
                _currentEnemy = character;
            }
        }
    }

    public override void DoJob()
    {
        base.DoJob();
        if (_mustFireToTarget)
        {
            _weapon.Fire = true;
            _weapon.TargetPosition = new Vector2(_currentEnemy.transform.position.x, _currentEnemy.transform.position.z);
        }
    }
}
