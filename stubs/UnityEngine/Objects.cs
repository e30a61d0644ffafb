// Stand-in for Unity's object model: UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, plus the inspector attributes. Lifecycle and scheduling live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model with in-memory lists: each GameObject owns its components, the
    /// Transform holds the parent and child links, and Engine tracks root objects and queued
    /// destroys. Destroyed objects compare equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null, bn = b is null;
            if (an && bn) return true;
            if (bn) return a.destroyed;
            if (an) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other)
        {
            if (other is null) return destroyed;
            Object o = other as Object;
            return !(o is null) && this == o;
        }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Engine.QueueDestroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.FindActive(typeof(T))) return (T)o;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Instantiate(original, parent);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name { get { return go?.name; } set { if (!(go is null)) go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        /// <summary>
        /// Setting enabled here only flips the flag, whereas Unity also calls OnEnable or OnDisable
        /// when a behaviour on an active object is toggled.
        /// </summary>
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
        public void StopAllCoroutines() { Engine.StopAllCoroutines(this); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal RectTransform _transform;
        internal bool _activeSelf = true;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, while a GameObject created with new
            // in Unity gets a plain Transform.
            _transform = new RectTransform();
            _transform.go = this;
            components.Add(_transform);
            if (register) { Engine.roots.Add(this); Engine.Dirty(); }
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return _transform; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !_activeSelf) return false;
                Transform p = _transform._parent;
                return p is null || p.go.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || _activeSelf == value) return;
            Engine.ChangeHierarchy(this, () => _activeSelf = value);
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T))) return (T)(Component)_transform;
            // As in Unity, one object holds one Graphic (Text, Image): a second is refused with an error.
            if (typeof(UI.Graphic).IsAssignableFrom(typeof(T)) && GetComponent<UI.Graphic>() != null)
            {
                Debug.LogError(name + " already has a Graphic; " + typeof(T).Name + " not added");
                return null;
            }
            Component c = (Component)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            Engine.Dirty();
            if (activeInHierarchy) Engine.Activate(c);
            return (T)c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            foreach (GameObject g in Engine.Subtree(this))
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components) if (c is T t && !c.destroyed) list.Add(t);
            }
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; !(t is null); t = t._parent)
            {
                if (!t.go.activeInHierarchy) continue;
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name) { return Engine.FindByName(name, true); }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName); }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// position is the same field as localPosition here, ignoring parents and scale, whereas
        /// Unity's position is in world space.
        /// </summary>
        public Vector3 position { get { return localPosition; } set { localPosition = value; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent)
        {
            if (ReferenceEquals(parent, _parent)) return;
            for (Transform p = parent; !(p is null); p = p._parent) if (ReferenceEquals(p, this)) return;
            Engine.ChangeHierarchy(go, () =>
            {
                if (_parent is null) Engine.roots.Remove(go); else _parent.children.Remove(this);
                _parent = parent;
                if (parent is null) Engine.roots.Add(go); else parent.children.Add(this);
                Engine.Dirty();
            });
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}

namespace UnityEngine.Serialization
{
    // Present so that `using UnityEngine.Serialization;` resolves; nothing in src uses it.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { }
}
