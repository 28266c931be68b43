/*
 * An EnvironmentBehaviour registered with Environment so that Character.GetObstacles can find it
 * by position.
 */
using UnityEngine;

class Obstacle : EnvironmentBehaviour
{

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnDelete()
    {
        base.OnDelete();
    }

}
