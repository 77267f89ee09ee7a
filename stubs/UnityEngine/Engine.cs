// Stand-in for the Unity engine (not Unity): the frame loop and the lifecycle calls. The host builds
// each scene through sceneBuilder and runs frames with Step; there is no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builds the scene of a build index: the host's part of a scene file.</summary>
        public static Action<int> sceneBuilder;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static int pendingScene = -1;
        static bool loading;
        static int frame;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Call
        {
            public MonoBehaviour owner;
            public string methodName;
            public float time;
        }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad, builds the scene, then calls Awake.</summary>
        public static void LoadScene(int index)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(go);
            loading = true;
            try { sceneBuilder(index); }
            finally { loading = false; }
            foreach (var go in objects.ToList())
            {
                if (go.activeInHierarchy) go.components.ForEach(Awake);
            }
        }

        /// <summary>Destroys every object and clears the clock, input and physics: a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            Physics.overlaps.Clear();
            Input.Clear();
            pendingScene = -1;
            frame = 0;
            Time.time = 0;
        }

        /// <summary>One frame: Starts, Updates, trigger messages, coroutines and Invokes, destruction, scene load.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> pending;
            while ((pending = Behaviours().Where(b => b.awoken && !b.started && b.gameObject.activeInHierarchy).ToList()).Count > 0)
            {
                foreach (var b in pending)
                {
                    if (b.started || !b.gameObject.activeInHierarchy) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in Behaviours().Where(b => b.started).ToList())
            {
                if (b.gameObject.activeInHierarchy) Send(b, "Update");
            }
            // Trigger messages come after every Update here, whereas in Unity the physics step and
            // its trigger messages run before Update in the frame.
            Physics.Step();
            foreach (var c in coroutines.ToList())
            {
                if (!c.stopped && frame >= c.resumeFrame && Time.time >= c.resumeTime - 1e-4f) Advance(c);
            }
            coroutines.RemoveAll(c => c.stopped);
            foreach (var call in invokes.Where(i => Time.time >= i.time - 1e-4f).ToList())
            {
                invokes.Remove(call);
                if (call.owner) Send(call.owner, call.methodName);
            }
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                batch.ForEach(DestroyNow);
            }
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                var index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>());

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var o in Hierarchy(child.gameObject)) yield return o;
            }
        }

        internal static void Awake(Component c)
        {
            if (loading || c.awoken) return;
            c.awoken = true;
            // Only Awake is sent here. No OnEnable message goes out when a behaviour wakes or its
            // object is activated again, whereas Unity sends OnEnable right after Awake and on
            // every reactivation.
            Send(c, "Awake");
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            foreach (var o in Hierarchy(go).ToList())
            {
                if (o.activeInHierarchy) o.components.ToList().ForEach(Awake);
            }
        }

        internal static List<MonoBehaviour> ActiveBehaviours(GameObject go)
        {
            return Hierarchy(go).Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
        }

        internal static void Disabled(List<MonoBehaviour> behaviours)
        {
            foreach (var b in behaviours)
            {
                coroutines.ForEach(c => { if (ReferenceEquals(c.owner, b)) c.stopped = true; });
                Send(b, "OnDisable");
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component component)
            {
                if (component is MonoBehaviour b && b.awoken)
                {
                    if (b.gameObject.activeInHierarchy) Disabled(new List<MonoBehaviour> { b });
                    Send(b, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var go = (GameObject)obj;
            Disabled(ActiveBehaviours(go));
            foreach (var o in Hierarchy(go).ToList())
            {
                foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Send(b, "OnDestroy");
                o.components.ForEach(c => c.destroyed = true);
                o.destroyed = true;
                objects.Remove(o);
            }
            go.transform.SetParent(null, true);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = method;
            }
            return method;
        }

        /// <summary>Calls a message method by name, as Unity does; an exception is logged, not thrown.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            if (!(target is MonoBehaviour)) return;
            var method = FindMethod(target.GetType(), message, args.Length);
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) c.stopped = true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.stopped = true;
            }
            c.resumeFrame = frame + 1;
            // Only WaitForSeconds waits for time. Any other yielded value resumes on the next
            // frame, including a Coroutine or a nested IEnumerator, whereas Unity waits for a
            // yielded coroutine to finish and runs a yielded IEnumerator as a nested coroutine.
            c.resumeTime = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }
}
