// Stand-in for the Unity engine, not Unity: colliders, renderers, lights, animators and sound, keeping
// what a player would see and hear for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set { _enabled = value; Host.version++; } }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
        internal virtual Vector3 shape => new Vector3(1, 1, 1);
        internal bool live => enabled && gameObject.activeInHierarchy;
        internal Transform root { get { var t = transform; while (t.parent != null) t = t.parent; return t; } }

        // A world-axis box: the collider's size times the world scale, around the object's position.
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = shape, l = transform.lossyScale, p = transform.position;
            var half = new Vector3(Mathf.Abs(s.x * l.x) / 2, Mathf.Abs(s.y * l.y) / 2, Mathf.Abs(s.z * l.z) / 2);
            min = p - half;
            max = p + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 shape => size;
    }

    public class SphereCollider : Collider { }

    public class CharacterController : Collider
    {
        public bool isGrounded;
        internal override Vector3 shape => new Vector3(1, 2, 1);

        // Moves, then steps out of each solid collider it overlaps along the shortest way.
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            isGrounded = false;
            var touched = new List<Collider>();
            foreach (var other in Physics.Colliders())
            {
                if (other.isTrigger || other.root == root) continue;
                Bounds(out var min, out var max);
                other.Bounds(out var omin, out var omax);
                if (!Physics.Overlap(min, max, omin, omax)) continue;
                var push = Vector3.zero;
                float best = float.MaxValue;
                for (int axis = 0; axis < 3; axis++)
                    foreach (var d in new[] { Physics.Get(omax, axis) - Physics.Get(min, axis), Physics.Get(omin, axis) - Physics.Get(max, axis) })
                        if (Mathf.Abs(d) < best) { best = Mathf.Abs(d); push = Physics.Axis(axis, d); }
                transform.position += push;
                isGrounded |= push.y > 0;
                touched.Add(other);
            }
            foreach (var other in touched) Host.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = other });
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public void SetColor(string property, Color value) => color = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Host.sounds.Add(clip.name);
    }
}
