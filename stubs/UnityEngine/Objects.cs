// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // The engine's rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name, unlike Unity, whose Object.ToString adds the object's type in
        /// parentheses after the name.
        /// </summary>
        public override string ToString() => name;

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Host.Clone(original, null, Tuple.Create(position, rotation));

        public static void Destroy(Object obj) => Host.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // Marks the hierarchy's root persistent even when target sits under a parent, unlike
            // Unity, which only applies DontDestroyOnLoad to root objects and logs a warning
            // otherwise. A target that is neither a GameObject nor a Component fails the cast and
            // throws.
            go.transform.root.gameObject.persistent = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        internal bool persistent;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Host.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public void SetActive(bool value) => Host.SetActive(this, value);
        public void SendMessage(string methodName, object value = null) => Host.Send(this, methodName, value);
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool live;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Runtime state that a copy made by Instantiate must not share with its original.
        internal virtual void OnCopied() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it calls nothing in this stub, unlike Unity, where enabling
        /// or disabling a Behaviour runs its OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName, null), methodName);

        public void StopCoroutine(string methodName) => Host.StopCoroutines(this, methodName);
        public void StopAllCoroutines() => Host.StopCoroutines(this, null);
        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 local;
        Quaternion localRot = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + parentTransform.rotation * local; }
            set { local = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
    }
}
