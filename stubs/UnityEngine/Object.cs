// Stand-in for the Unity engine (not Unity's code): objects, game objects, components, transforms
// and scripts, with Unity's lifecycle driven by the World in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal readonly int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => World.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => World.DontDestroyOnLoad(target);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Instantiate(original, parent, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Instantiate(original, parent, true, position, rotation);

        static T Instantiate<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = World.Clone(source, parent, place, position, rotation);
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfValue = true;
        [NonSerialized] internal bool activeCached;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] internal bool dontDestroy;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            isPrefab = prefab;
            tag = "Untagged";
            components.Add(new Transform { gameObject = this });
            World.Register(this);
            activeCached = activeInHierarchy;
        }

        /// <summary>
        /// Any string is accepted here. Unity throws when a tag is not defined in its tag list.
        /// </summary>
        public string tag { get; set; }
        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue) return false;
                Transform parent = transform.parentTransform;
                return parent is null ? !isPrefab : parent.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            // A destroyed object silently ignores this in this stub. Unity throws when a destroyed
            // object is used.
            if (activeSelfValue == value || destroyed) return;
            activeSelfValue = value;
            World.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            World.Deserialize(component);
            Attach(component);
            World.Refresh(this);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            World.Register(component);
        }

        public T GetComponent<T>() where T : Component => GetComponent(typeof(T)) as T;

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectValue;

        public GameObject gameObject { get => gameObjectValue; internal set => gameObjectValue = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Quaternion localRotation { get => localRotationValue; set => localRotationValue = value; }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal Vector3 lossyScale =>
            parentTransform is null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue);

        // Position follows the parent's position and scale; rotation does not turn positions.
        public Vector3 position
        {
            get => parentTransform is null ? localPositionValue
                : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPositionValue);
            set
            {
                if (parentTransform is null) { localPositionValue = value; return; }
                Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
                localPositionValue = new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
            }
        }

        static float Divide(float a, float b) => b == 0 ? 0 : a / b;

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotationValue : parentTransform.rotation * localRotationValue;
            set
            {
                Quaternion p = parentTransform is null ? Quaternion.identity : parentTransform.rotation;
                localRotationValue = new Quaternion(-p.x, -p.y, -p.z, p.w) * value;
            }
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform parent) => SetParent(parent, true);

        internal void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            World.Refresh(gameObject);
        }

        public void Rotate(Vector3 eulers) => localRotationValue = localRotationValue * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (!destroyed && gameObject.activeInHierarchy && awoken)
                    World.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
        public void StopAllCoroutines() => World.StopCoroutines(this);
        public void Invoke(string methodName, float time) => World.Invoke(this, methodName, time);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex = -1;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { }
}
