// Stand-in for the Unity engine (not Unity's code): objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool Dead => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool deadA = a is null || a.Dead, deadB = b is null || b.Dead;
            return deadA && deadB || ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        internal Object Shallow() => (Object)MemberwiseClone();
        internal virtual Object Copy() => Shallow();

        public static Object Instantiate(Object original) => original.Copy();
        public static T Instantiate<T>(T original) where T : Object => (T)original.Copy();
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = original.Copy();
            Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object o) => Engine.dying.Add(o);

        public static T[] FindObjectsOfType<T>() => Engine.Components<T>().ToArray();
    }

    public enum HideFlags { None }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public HideFlags hideFlags;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        internal bool Active => activeSelf && (transform.parent is null || transform.parent.gameObject.Active);
        /// <summary>
        /// Only flips the flag; no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInParent<T>() =>
            GetComponent<T>() ?? (transform.parent is null ? default : transform.parent.gameObject.GetComponentInParent<T>());
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf)
                .SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.Active && g.name == name);

        internal override Object Copy() => Clone(null);

        GameObject Clone(Transform parent)
        {
            var g = new GameObject(parent is null ? name + "(Clone)" : name) { activeSelf = activeSelf };
            g.transform.SetParent(parent, false);
            g.transform.localPosition = transform.localPosition;
            g.transform.localRotation = transform.localRotation;
            g.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
            {
                // A memberwise copy, so array, list and object-reference fields still point at
                // what the original's do, unlike Unity, which copies serialized arrays and lists
                // and remaps references inside the copied hierarchy to the new objects.
                var k = (Component)c.Shallow();
                k.gameObject = g;
                if (k is MonoBehaviour m) m.started = false;
                g.components.Add(k);
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(g.transform);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => destroyed || gameObject.destroyed;
        internal override Object Copy()
        {
            var g = (GameObject)gameObject.Copy();
            return g.components[gameObject.components.IndexOf(this)];
        }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        /// <summary>
        /// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine; the body runs
        /// to its first yield at once, as in Unity.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        Transform parentT;
        Quaternion localRot = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        // A rotation of all zeros, as `new Quaternion()` gives, counts as no rotation.
        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value;
        }

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Look(value); }
        internal Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT is null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((parentT is null ? p : parentT.InverseTransformPoint(p)) - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public void LookAt(Vector3 target)
        {
            if ((target - position).magnitude > 1e-5f) rotation = Look(target - position);
        }

        // Faces d with the world's up as up.
        static Quaternion Look(Vector3 d)
        {
            d = d.normalized;
            return Quaternion.Euler(MathF.Asin(-d.y) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }

    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
}
