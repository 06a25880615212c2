// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with what these scripts and their host call. Positions are world positions.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// The copy keeps the original's name and gets no children; Unity adds (Clone) to the name
        /// and copies the child hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            foreach (Component c in original.components)
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.name = copy.name;
                if (clone is Behaviour b) { b.awoken = false; b.started = false; }
                copy.components.Add(clone);
            }
            foreach (Component c in copy.components.ToArray()) Engine.Awaken(c);
            return copy;
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity also runs OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this, name = name };
            components.Add(c);
            Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool taken = false;
            foreach (Component c in components.ToArray()) taken |= Engine.Send(c, methodName, value);
            if (!taken && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A child keeps its own world position and does not follow its parent, unlike Unity.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Moves along world axes; Unity's one-argument Translate moves along the object's own
        /// axes.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;

        public void Rotate(float x, float y, float z) => rotation = Quaternion.Euler(rotation.eulerAngles + new Vector3(x, y, z));
    }
}
