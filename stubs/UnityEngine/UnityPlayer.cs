// Stand-in for the Unity player's main loop, and the calls that only the player needs and Unity
// lacks: step a frame, set the input, the data folder, send OnApplicationPause.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<Graphic> dirtyGraphics = new HashSet<Graphic>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static string dataPath = ".";

        // Every object in the scene, in the order it was made.
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        // One frame: Start for new behaviours, FixedUpdate, trigger physics, Update, LateUpdate,
        // the canvas rebuild; then the objects destroyed this frame go.
        public static void Frame()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Invoke(mb, "Start", null);
                }
            // FixedUpdate runs exactly once per frame in this stub. Unity runs it zero or more
            // times per frame on its fixed timestep.
            Run("FixedUpdate");
            Physics.Step();
            Run("Update");
            Run("LateUpdate");
            foreach (Graphic g in dirtyGraphics.ToArray())
            {
                dirtyGraphics.Remove(g);
                if (g != null) g.Rebuild(CanvasUpdate.PreRender);
            }
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
        }

        public static void SetMouse(bool down, Vector3 position)
        {
            Input.mouseDown = down;
            Input.mousePosition = position;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) Input.keys.Add(key);
            else Input.keys.Remove(key);
        }

        public static void ApplicationPause(bool paused) { Run("OnApplicationPause", paused, false); }

        private static void Run(string method, object arg = null, bool startedOnly = true)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if ((mb.started || !startedOnly) && mb.isActiveAndEnabled) Invoke(mb, method, arg);
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Invoke(mb, "Awake", null);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Awake(mb);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        // Calls a method of that name, public or private, if the behaviour has one; an exception
        // is logged and the caller goes on, as in Unity.
        internal static void Invoke(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo method = Find(mb.GetType(), name);
            if (method == null) return;
            try
            {
                method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[(type, name)] = found;
            return found;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
                return;
            }
            obj.destroyed = true;
            if (obj is Component comp && comp.gameObject != null)
            {
                if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
                if (comp is MonoBehaviour mb)
                {
                    behaviours.Remove(mb);
                    if (mb.awoken) Invoke(mb, "OnDestroy", null);
                }
            }
        }
    }
}
