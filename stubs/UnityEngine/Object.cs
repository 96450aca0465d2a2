// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour). Unity does not run here; this keeps the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        bool Alive => !destroyed;

        public static implicit operator bool(Object o) => o is not null && o.Alive;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Returns the name alone, whereas Unity's Object.ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null) return;
            if (t > 0f) Engine.Schedule(t, () => Destroy(obj));
            else if (obj is GameObject go) Engine.DestroyObject(go);
            else if (obj is Component c) Engine.DestroyComponent(c);
            else obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObjectRef = this };
            components.Add(transform);
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) is null) AddComponent(req.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Descendants().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components.Where(c => !c.destroyed).OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Descendants()
        {
            yield return this;
            foreach (var child in transform.children)
                foreach (var g in child.gameObject.Descendants()) yield return g;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
                Engine.Call(c, methodName, value);
        }

        /// <summary>
        /// options is ignored here; in Unity, RequireReceiver logs an error when no component has
        /// the method.
        /// </summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var g in Descendants().Where(g => g.activeInHierarchy).ToArray()) g.SendMessage(methodName);
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef.transform;
        public string tag => gameObjectRef.tag;
        public override string name { get => gameObjectRef?.name; set { if (gameObjectRef is not null) gameObjectRef.name = value; } }
        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        public override string ToString() => name;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        /// <summary>
        /// Adds the parent's position to localPosition and ignores the parent's rotation and scale,
        /// which Unity applies when turning a local position into a world position.
        /// </summary>
        public Vector3 position => parent is null ? localPosition : parent.position + localPosition;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            Engine.Refresh(gameObject);
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set { if (enabledValue == value) return; enabledValue = value; Engine.Refresh(this); }
        }
        public bool isActiveAndEnabled => enabledValue && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName, null));
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Coroutine { }
    public class ScriptableObject : Object { }
}
