// Stand-in for the Unity engine's objects: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform, the coroutine yield instructions and the attributes the game's scripts use.
// Positions are kept local to the parent; rotation and scale do not move children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>
        /// Compares references only, so a destroyed object is not Equals to null here, unlike
        /// Unity, whose Equals follows the same rule as ==.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name, where Unity adds the type in brackets after it.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Host.Instantiate(original, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Host.Instantiate(original, null, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // The rotation is dropped here, where Unity applies it to the copy.
            return Host.Instantiate(original, position, parent);
        }

        /// <summary>
        /// Destroys at the end of the frame, or once t seconds of game time have run.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Host.Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Live components on active game objects, in the order the objects were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.ActiveObjects().SelectMany(go => go.GetComponents<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keepOnLoad;
        private bool m_Active = true;

        /// <summary>
        /// A plain field that takes any string, where Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        /// <summary>
        /// Passing typeof(RectTransform) gives the object a RectTransform, as for a UI element.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Host.Register(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            m_Active = value;
            // Only a change to active in the hierarchy reaches the host; turning an object off
            // calls nothing here, where Unity sends OnDisable.
            if (!wasActive && activeInHierarchy)
            {
                Host.Activate(this, true);
            }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        internal void Attach(Component component)
        {
            component.gameObjectField = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Host.SetSerializedDefaults(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
            {
                Host.Wake(behaviour, false);
            }

            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject { get { return gameObjectField; } }

        public Transform transform { get { return gameObjectField.transform; } }

        public override string name
        {
            get { return gameObjectField.name; }
            set { gameObjectField.name = value; }
        }

        public string tag
        {
            get { return gameObjectField.tag; }
            set { gameObjectField.tag = value; }
        }

        public bool CompareTag(string tag) { return gameObjectField.CompareTag(tag); }

        public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }

        public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls neither OnEnable nor OnDisable, whereas Unity's enabled
        /// property calls them on a change.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        [SerializeField]
        private Vector3 m_LocalPosition;

        private Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (m_Parent != null)
            {
                m_Parent.children.Remove(this);
            }

            m_Parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }

            if (worldPositionStays)
            {
                position = world;
            }
        }

        /// <summary>
        /// A direct child by name, or null.
        /// </summary>
        public Transform FindChild(string name)
        {
            // Matches one level by exact name, where Unity's FindChild, like Find, also takes a
            // path such as a/b.
            return children.FirstOrDefault(c => c.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;

        /// <summary>
        /// Bottom left, top left, top right, bottom right: the rect scaled and placed at the position.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // Only this transform's localScale and position are applied, where Unity's corners
            // also carry rotation and the parents' scale.
            Vector3 min = position + Vector3.Scale(new Vector3(rect.xMin, rect.yMin), localScale);
            Vector3 max = position + Vector3.Scale(new Vector3(rect.xMax, rect.yMax), localScale);
            fourCornersArray[0] = new Vector3(min.x, min.y, min.z);
            fourCornersArray[1] = new Vector3(min.x, max.y, min.z);
            fourCornersArray[2] = new Vector3(max.x, max.y, min.z);
            fourCornersArray[3] = new Vector3(max.x, min.y, min.z);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int frame, step, tick;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped, where Unity's HeaderAttribute keeps it in a header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped, where Unity's RangeAttribute keeps them in min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
