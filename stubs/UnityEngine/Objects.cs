// Stands in for the game engine's objects and components (not the engine's code): a GameObject holds
// components, and the messages (Awake, Start, Update, ...) reach them through Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// An active copy of a GameObject: each component copied with its public fields, then woken.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name);
            copy.SetActive(false);
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = copy.Add(component.GetType());
                foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(clone, field.GetValue(component));
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(true);
            return copy;
        }

        /// <summary>
        /// The GameObject goes at the end of the frame in which that much game time has passed.
        /// </summary>
        public static void Destroy(Object obj, float seconds = 0)
        {
            Engine.destroys.Add(((GameObject)obj, Engine.time + seconds));
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddRequired(typeof(T));

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// As a scene load does, activating wakes each component that has not woken yet.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (active)
                foreach (var component in components.ToList()) Engine.Awake(component);
        }

        Component AddRequired(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType)) AddRequired(required.type);
            return Add(type);
        }

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (active) Engine.Awake(component);
            return component;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() where T : Component => gameObject.components.OfType<T>().ToArray();

        /// <summary>
        /// Calls the method of that name on every component of this GameObject; none need have it.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            foreach (var component in gameObject.components.ToList()) Engine.Call(component, methodName);
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
    }
}
