/*
 * Registers with Environment.Instance in Start before OnStart runs, and unregisters in OnDestroy
 * after OnDelete runs. Subclasses hook in through those two methods.
 */
using UnityEngine;

abstract class EnvironmentBehaviour : MonoBehaviour
{
    public Environment Environment { get { return Environment.Instance; } }

    void Start()
    {
        Environment.OnEnvironmentBehaviourCreated(this);
        OnStart();
    }
    protected virtual void OnStart() { }

    void OnDestroy()
    {
        OnDelete();
        Environment.OnEnvironmentBehaviourRemoved(this);
    }

    protected virtual void OnDelete() { }
}
