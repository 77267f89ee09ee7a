// Stand-in for the Unity engine (not Unity): objects, components and behaviours, enough for the
// game's scripts to run as they do in Unity. A destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Only the name comes back here, whereas Unity's Object.ToString adds the type in
        /// parentheses after the name.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = Serializer.Clone(source);
            var clone = (GameObject)map[source];
            clone.transform.SetParent(parent, false);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.AwakeHierarchy(clone);
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            if (obj) Engine.pendingDestroy.Add(obj);
        }

        /// <summary>The components of type T on active objects, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform t)
            {
                if (transform != null)
                {
                    t.CopyFrom(transform);
                    components.Remove(transform);
                }
                transform = t;
                components.Insert(0, t);
                return;
            }
            components.Add(component);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Engine.ActiveBehaviours(this);
            active = value;
            if (value) Engine.AwakeHierarchy(this);
            else Engine.Disabled(before);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.InitDefaults(component);
            Attach(component);
            if (activeInHierarchy) Engine.Awake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Any string is compared here, whereas Unity logs an error when the tag is not defined in
        /// its tag list.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal bool awoken, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => Engine.coroutines.ForEach(c => { if (c.owner == this && c.methodName == methodName) c.stopped = true; });

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Call { owner = this, methodName = methodName, time = Time.time + time });
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal float resumeTime;
        internal int resumeFrame;
        internal bool stopped;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The header and tooltip text are dropped here, whereas Unity's attributes keep them in public
    /// readonly fields named header and tooltip.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
