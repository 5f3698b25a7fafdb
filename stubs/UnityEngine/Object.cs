// Stand-in for the Unity engine (not Unity's code): objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// No equality operator is defined, so a destroyed object's reference stays non-null, unlike
    /// Unity, where it compares equal to null.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Only a GameObject can be copied: a component or other Object throws ArgumentException,
        /// whereas Unity copies a component's whole object and returns the copied component.
        /// </summary>
        public static Object Instantiate(Object original) { return Player.Instantiate(original); }
        public static void Destroy(Object obj) { Player.Destroy(obj); }
        public static void DestroyObject(Object obj) { Player.Destroy(obj); }
        /// <summary>
        /// Gives just the name, where Unity adds the type in brackets after it.
        /// </summary>
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool isPrefab;
        readonly Transform ownTransform;

        /// <summary>
        /// Any string is taken, where Unity throws for a tag not defined in the project.
        /// </summary>
        public string tag { get; set; }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Player.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return ownTransform; } }

        /// <summary>Setting it calls OnEnable/OnDisable below it; an inactive object gets no Update.</summary>
        public bool active { get { return activeSelf; } set { Player.SetActive(this, value); } }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T && !c.destroyed) return c as T;
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Player.AddComponent(this, c);
            return c;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            // A message with no receiver is dropped silently, where Unity by default logs an error
            // for it.
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour) Player.Call(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            // The whole name is compared, so a path with slashes finds nothing, unlike Unity,
            // which follows the path.
            foreach (GameObject g in Player.Objects) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject g in Player.Objects) if (g.tag == tag && g.activeInHierarchy) found.Add(g);
            return found.ToArray();
        }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
        internal Component CloneRaw() { return (Component)MemberwiseClone(); }

        public AudioSource audio { get { return owner.audio; } }
        public Renderer renderer { get { return owner.renderer; } }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public Collider collider { get { return owner.collider; } }
        public Camera camera { get { return owner.camera; } }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        /// <summary>Changing it calls OnEnable/OnDisable on an active object.</summary>
        public bool enabled { get { return isEnabled; } set { Player.SetEnabled(this, value); } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Setting it keeps the world position and rotation, as Unity's parent property does.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                // The local scale is left as it is, so the world scale changes with the new
                // parent, while Unity keeps it.
                SetParentLocal(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parentTransform != null) point = parentTransform.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(localRotation) * (point - localPosition);
            Vector3 s = localScale;
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
        }
    }
}
