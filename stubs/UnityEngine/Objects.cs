// Stand-in for the Unity engine, not Unity: objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Copies the object, its children and every component; references into the copy's hierarchy point at the copy.
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            CopyTree(source, null, map).name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (f.IsInitOnly) continue;
                            var v = f.GetValue(from);
                            if (v != null && map.TryGetValue(v, out var mapped)) v = mapped;
                            else if (v is Material m) v = new Material { color = m.color };
                            f.SetValue(pair.Value, v);
                        }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components) map[c] = copy.AddComponent(c.GetType());
            foreach (var child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        public static void Destroy(Object obj) => Host.destroying.Add((GameObject)obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, destroyed;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.version++;
        }
        internal bool activeInHierarchy => activeSelf && !destroyed && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components) if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Host.version++;
            return c;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>(); else go.AddComponent<SphereCollider>();
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Host.Run(new Host.Routine { owner = this, body = routine });
        public void StopAllCoroutines() => Host.Stop(this);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        Vector3 _localPosition, _localScale = new Vector3(1, 1, 1);
        Quaternion _localRotation = new Quaternion(System.Numerics.Quaternion.Identity);
        internal Vector3 localPosition { get => _localPosition; set { _localPosition = value; Host.version++; } }
        internal Quaternion localRotation { get => _localRotation; set { _localRotation = value; Host.version++; } }
        public Vector3 localScale { get => _localScale; set { _localScale = value; Host.version++; } }
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            Host.version++;
        }

        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : Quaternion.Multiply(parent.rotation, localRotation);
            set => localRotation = parent == null ? value : Quaternion.Multiply(parent.rotation.inverse, value);
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        internal Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale);
        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = localPosition + localRotation * Scale(localScale, p);
            return parent == null ? q : parent.TransformPoint(q);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = localRotation.inverse * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Translate(Vector3 v) => position += TransformDirection(v);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = Quaternion.Multiply(localRotation, Quaternion.Euler(x, y, z));
            else rotation = Quaternion.Multiply(Quaternion.Euler(x, y, z), rotation);
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 target)
        {
            var d = target - position;
            if (d.x != 0 || d.y != 0 || d.z != 0) rotation = Quaternion.LookRotation(d);
        }
    }
}
