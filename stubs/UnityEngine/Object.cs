// Stand-in for the Unity engine (UnityEngine.dll): the objects of a scene. Only what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        /// <summary>
        /// This only marks the object itself. It stays in Player.scene and its components are not
        /// marked, whereas Unity removes the GameObject together with its components.
        /// </summary>
        public static void DestroyImmediate(Object obj) { obj.destroyed = true; }

        // as in Unity, a destroyed object equals null
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            Player.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component { return (T)components.Find(c => c is T); }
        public Component[] GetComponents() { return components.ToArray(); }

        /// <summary>
        /// Activating an object here sends nothing. Unity calls OnEnable, and Awake if it has not
        /// run yet, when an object becomes active.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf && !value)
                foreach (var behaviour in components.ToArray())
                    if (behaviour is MonoBehaviour && ((MonoBehaviour)behaviour).awoken) Player.send((MonoBehaviour)behaviour, "OnDisable");
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localPosition { get { return position; } set { position = value; } }
        /// <summary>
        /// This only adds the position and ignores rotation and scale, which Unity's TransformPoint
        /// applies.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) { return point + position; }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)GetType().GetMethod(methodName, Player.flags).Invoke(this, null);
            Player.startCoroutine(this, routine);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public static class Resources
    {
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = new List<Object>();
            foreach (var gameObject in Player.scene)
                foreach (var component in gameObject.components)
                    if (type.IsInstanceOfType(component)) found.Add(component);
            return found.ToArray();
        }
    }
}
