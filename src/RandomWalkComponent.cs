/*
 * Produces a smoothly wandering direction. Each call draws offsets in (-0.5, 0.5] for x and z,
 * blends them into running values with an exponential moving average, and scales the result by
 * Weight.
 */
using System;
using UnityEngine;

class RandomWalkComponent : MovementBehaviour
{
    public float Weight;

    private float _xCumulative=0.0f;
    private float _yCumulative = 0.0f;

    private System.Random _r = new System.Random();

    public override Vector2 CalculateMovementDirection()
    {
        {
            var xRand = 0.5f-(float)_r.NextDouble();
            var yRand = 0.5f-(float)_r.NextDouble();
            var f = 0.2f;
            // Keeps 80% of the old value. Example: a previous value of 0.1 and a draw of 0.4 give
            // 0.08 + 0.08 = 0.16.
            _xCumulative = ((1 - f) * _xCumulative + f * xRand);
            _yCumulative = ((1 - f) * _yCumulative + f * yRand);
            Vector3 retVal = new Vector3(_xCumulative, 0, _yCumulative)*Weight;
            return new Vector2(retVal.x, retVal.z);
        }
    }

    protected override void OnStart()
    {
        
    }

    public override float CalculateAndGetImportanceValue()
    {
        CurrentImportanceValue = 1;
        return CurrentImportanceValue;
    }
}
