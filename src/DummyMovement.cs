/*
 * Moves back and forth along the z axis. It returns (0,1) until z exceeds 20, then (0,-1) until z
 * drops below -20, flipping the flag at each end.
 */
using UnityEngine;

/// <summary>
/// Move blind
/// </summary>
class DummyMovement : MovementBehaviour
{
    /// <summary>
    /// Starts false, so the first movement is toward negative z.
    /// </summary>
    private bool _dummyMovementCheck;

    protected override void OnStart()
    {
    }

    public override Vector2 CalculateMovementDirection()
    {
        var retVal = new Vector2();
        if (_dummyMovementCheck)
        {
            retVal = new Vector2(0, 1);
            if (transform.position.z > 20)
                _dummyMovementCheck = false;
        }
        else
        {
            retVal = new Vector2(0, -1);
            if (transform.position.z < -20)
                _dummyMovementCheck = true;
        }

        return retVal;
    }

    public override float CalculateAndGetImportanceValue()
    {
        CurrentImportanceValue = 1;
        return CurrentImportanceValue;
    }
}
