// Stand-in for the Unity engine (not Unity): the UI, navigation, event and scene-loading pieces
// that the game's scripts name.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Slider : Component { public float value; }
    public class Image : Component { }
}

namespace UnityEngine.AI
{
    /// <summary>No NavMesh here: Move moves the transform, and the agent is on the mesh unless the host says not.</summary>
    public class NavMeshAgent : Component
    {
        public bool isOnNavMesh = true;
        public void Move(Vector3 offset)
        {
            transform.position += offset;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        /// <summary>Calls set in the inspector: kept by Instantiate, retargeted to the copy.</summary>
        readonly List<(Delegate call, object[] args)> persistent = new List<(Delegate, object[])>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void AddPersistentListener(UnityAction call) => persistent.Add((call, new object[0]));
        public void AddPersistentListener<T>(UnityAction<T> call, T argument) => persistent.Add((call, new object[] { argument }));

        public void Invoke()
        {
            foreach (var (call, args) in persistent.ToArray())
            {
                if (call.Target is Object target && !target) continue;
                call.DynamicInvoke(args);
            }
            foreach (var call in listeners.ToArray()) call();
        }

        internal UnityEvent Clone(Dictionary<Object, Object> map)
        {
            var copy = new UnityEvent();
            foreach (var (call, args) in persistent)
            {
                var target = Serializer.CloneValue(call.Target, map);
                copy.persistent.Add((Delegate.CreateDelegate(call.GetType(), target, call.Method), args));
            }
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame; the host's Engine.sceneBuilder builds it.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}
