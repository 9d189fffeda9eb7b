// Plain stand-in for the Unity engine's object model (UnityEngine.Object, Component, Behaviour,
// MonoBehaviour, GameObject, Transform, ScriptableObject). It is not Unity: it keeps game objects
// and components, Unity's rule that a destroyed object equals null, and sends the messages that
// Unity finds by name (see Host).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return _name; }
        internal virtual void SetName(string value) { _name = value; }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Host.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Host.DestroyNow(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Host.Instantiate(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Host.Instantiate(original);
        }

        public static Object FindObjectOfType(Type type)
        {
            return Host.FindObjectOfType(type);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)Host.FindObjectOfType(typeof(T));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.persistent = true;
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        internal override string GetName() { return gameObject.name; }
        internal override void SetName(string value) { gameObject.name = value; }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset)
                {
                    Host.SendMessage(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Host.ScheduleInvoke(this, methodName, time);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            // This stub names the new instance after its type, unlike Unity, where
            // ScriptableObject.CreateInstance leaves the name empty.
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            return so;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool persistent;
        private bool _activeSelf = true;
        private Transform _transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Host.BuildingAsset;
            _transform = new Transform();
            _transform.gameObject = this;
            _transform.awoken = true;
            this.components.Add(_transform);
            Host.Register(this);
            if (components != null)
            {
                foreach (var type in components)
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy && !isAsset && !destroyed)
            {
                Host.Activate(this, value);
            }
        }

        internal void SetActiveSilently(bool value)
        {
            _activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type named by each RequireComponent is added here, unlike Unity,
                // which also adds the second and third types the attribute can name.
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (!isAsset && activeInHierarchy)
            {
                Host.Awaken(component);
            }
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            object c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)c;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (var c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            result.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, includeInactive, result);
            }
        }

        public static GameObject Find(string name)
        {
            // The name is compared as a whole here, so a string such as "Parent/Child" matches
            // only a game object whose own name contains that slash, unlike Unity, which reads a
            // slash as a path through the hierarchy.
            return Host.FindGameObject(go => go.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that was never defined just finds nothing in this stub, unlike Unity, which
            // throws for an undefined tag.
            return Host.FindGameObject(go => go.tag == tag);
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                _parent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = world;
            }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>World position: the sum of the local positions up the hierarchy.</summary>
        public Vector3 position
        {
            // Parent rotation and scale play no part here, unlike Unity, where the world position
            // is the local position transformed by every parent's rotation and scale.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return _parent == null ? Host.RootIndex(gameObject) : _parent.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
            {
                Host.SetRootIndex(gameObject, index);
                return;
            }
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Max(0, Math.Min(index, _parent.children.Count)), this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
