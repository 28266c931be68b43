/*
 * Base for steering behaviours: DoJob computes the subclass's direction and adds it to the
 * AIController's per-step average.
 */
using UnityEngine;

internal abstract class MovementBehaviour : AIBehaviour
{
    public abstract Vector2 CalculateMovementDirection();

    public override void DoJob()
    {
        base.DoJob();
        Vector2 dir = CalculateMovementDirection();
        AIController.AddDirectionEffect(dir);
    }
}
