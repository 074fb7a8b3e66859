// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// a scene of plain objects that the frame loop in UnityPlayer drives. No rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = string.Empty;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        // Unity's rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        public static void Destroy(Object obj) { if (obj != null) UnityPlayer.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (obj != null) UnityPlayer.DestroyNow(obj); }
        /// <summary>
        /// Does nothing here; in Unity it keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        // A deep copy of the object's tree; with a parent, the copy keeps its local position.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Copy(source, parent);
            copy.name = source.name + "(Clone)";
            if (copy.activeInHierarchy) UnityPlayer.AwakeTree(copy);
            if (original is GameObject) return copy as T;
            return copy.GetComponent(original.GetType()) as T;
        }

        private static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType() == typeof(RectTransform));
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelf;
            Transform from = source.transform, to = copy.transform;
            to.SetParent(parent, false);
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (to is RectTransform rt) rt.sizeDelta = ((RectTransform)from).sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies each field as it is, so a field that refers to an object
                // in the source tree still refers to that object, whereas Unity's Instantiate
                // points such references at the matching object in the copy.
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.OnCloned();
                copy.Attach(clone);
            }
            foreach (Transform child in from.children) Copy(child.gameObject, to);
            return copy;
        }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect, bool asset = false)
        {
            this.name = name;
            isAsset = asset;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!asset) UnityPlayer.objects.Add(this);
        }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                    if (!t.gameObject.activeSelfValue || t.gameObject.destroyed) return false;
                return !isAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            if (value && activeInHierarchy) UnityPlayer.AwakeTree(this);
        }

        internal void Attach(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour mb && !isAsset) UnityPlayer.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                RectTransform rect = new RectTransform();
                rect.gameObject = this;
                transform.MoveTo(rect);
                components[components.IndexOf(transform)] = rect;
                transform = rect;
                return rect;
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) UnityPlayer.Awake(mb);
            return c;
        }

        public T[] GetComponents<T>() { return components.OfType<T>().Where(c => !(c as Component).destroyed).ToArray(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        // Searches this object and all its descendants; as in Unity, only active ones unless
        // includeInactive is set.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        // Finds an active object by name.
        public static GameObject Find(string name)
        {
            // Only the whole name is compared, whereas Unity also accepts a path with slashes that
            // finds a child.
            return UnityPlayer.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        // Calls the named method on every component of this object that has it.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) UnityPlayer.Invoke(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }

        // Called on a component copied by Instantiate, so that it shares no events with its source.
        internal protected virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    /// <summary>
    /// The constructor ignores its types, so AddComponent adds no required components here, unlike
    /// Unity, which adds them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type a, Type b) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
