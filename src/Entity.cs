/*
 * An EnvironmentBehaviour that only gets registered with Environment and adds no behaviour of its
 * own.
 */
using UnityEngine;

class Entity : EnvironmentBehaviour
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
