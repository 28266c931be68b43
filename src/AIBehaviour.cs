/*
 * Base for AI components that share an object with a Character and an AIController. Start caches
 * both, then calls OnStart, so subclass setup can rely on those references.
 */
using UnityEngine;

abstract class AIBehaviour : MonoBehaviour
{
    public Character Character  { get; private set; }
    public AIController AIController  { get; private set; }

    public float CurrentImportanceValue { get; protected set; }

    void Start()
    {
        Character = GetComponent<Character>();
        AIController = GetComponent<AIController>();

        OnStart();
    }

    protected abstract void OnStart();

    public virtual void Think() { }
    
    public virtual void DoJob() { }

    public abstract float CalculateAndGetImportanceValue();

};
