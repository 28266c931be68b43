/*
 * Registry of live EnvironmentBehaviours, keyed by exact runtime type, created in Awake and
 * reached through the static Instance. Behaviours add and remove themselves. GetBehaviours<T>
 * returns only the list for T, so instances of subclasses of T are not included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class Environment : MonoBehaviour
{

    /// <summary>
    /// Each value is a List of the key type, made by reflection, so the cast to
    /// IEnumerable&lt;T&gt; in GetBehaviours succeeds.
    /// </summary>
    Dictionary<Type, IList> _environmentBehaviours;

    public static Environment Instance { get; private set; }

    void Awake()
    {
        _environmentBehaviours = new Dictionary<Type, IList>();
        Instance = this;
    }

    public void OnEnvironmentBehaviourCreated(EnvironmentBehaviour environmentBehaviour)
    {
        EnsureTypeListCreated(environmentBehaviour.GetType());
        _environmentBehaviours[environmentBehaviour.GetType()].Add(environmentBehaviour);
    }

    public void OnEnvironmentBehaviourRemoved(EnvironmentBehaviour environmentBehaviour)
    {
        EnsureTypeListCreated(environmentBehaviour.GetType());
        // The list is ensured first so removing a type that was never registered does not fail on
        // a missing key.
        _environmentBehaviours[environmentBehaviour.GetType()].Remove(environmentBehaviour);
    }

    public IEnumerable<T> GetBehaviours<T>() where T : EnvironmentBehaviour
    {
        EnsureTypeListCreated(typeof (T));
        // Returns the live list, not a copy. Callers must not register or remove behaviours while
        // enumerating it.
        return _environmentBehaviours[typeof (T)] as IEnumerable<T>;
    }

    void EnsureTypeListCreated(Type type)
    {
        if (!_environmentBehaviours.ContainsKey(type))
        {
            Type listType = typeof(List<>).MakeGenericType(type);
            IList list = Activator.CreateInstance(listType) as IList;
            _environmentBehaviours.Add(type, list);
        }
    }
}
