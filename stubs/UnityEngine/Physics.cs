// Stand-in for the Unity engine, not Unity: plain physics on world-axis boxes, no real solver.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>
        /// Unity's Raycast skips colliders on the Ignore Raycast layer by default; this stub checks
        /// no layer, so any live collider can be hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => SphereCast(ray, 0, out hitInfo);

        // The nearest collider along the ray at any distance, triggers included, leaving out those the sphere starts inside or touching.
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var (c, box, boxMax) in Boxes())
            {
                var grow = new Vector3(radius, radius, radius);
                Vector3 min = box - grow, max = boxMax + grow;
                if (Touches(ray.origin, min, max)) continue;
                float near = 0, far = float.MaxValue;
                for (int axis = 0; axis < 3 && near < far; axis++)
                {
                    float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(min, axis), hi = Get(max, axis);
                    if (Mathf.Abs(d) < 1e-7f) { if (o <= lo || o >= hi) near = far; continue; }
                    float a = (lo - o) / d, b = (hi - o) / d;
                    near = System.Math.Max(near, System.Math.Min(a, b));
                    far = System.Math.Min(far, System.Math.Max(a, b));
                }
                if (near >= far || near >= best) continue;
                best = near;
                var centre = ray.origin + ray.direction * near;
                // Only the collider and the point are set; Unity's RaycastHit also reports the
                // distance and the surface normal.
                hitInfo = new RaycastHit { collider = c, point = new Vector3(System.Math.Clamp(centre.x, box.x, boxMax.x), System.Math.Clamp(centre.y, box.y, boxMax.y), System.Math.Clamp(centre.z, box.z, boxMax.z)) };
            }
            return hitInfo.collider != null;
        }

        // The live colliders' boxes, made again whenever an object, a transform or a collider has changed.
        static readonly List<(Collider, Vector3, Vector3)> boxes = new List<(Collider, Vector3, Vector3)>();
        static int boxesVersion = -1;

        internal static List<(Collider, Vector3, Vector3)> Boxes()
        {
            if (boxesVersion == Host.version) return boxes;
            boxes.Clear();
            foreach (var c in Colliders())
            {
                c.Bounds(out var min, out var max);
                boxes.Add((c, min, max));
            }
            boxesVersion = Host.version;
            return boxes;
        }

        internal static IEnumerable<Collider> Colliders()
        {
            foreach (var go in Host.objects)
                foreach (var c in go.components)
                    if (c is Collider col && col.live) yield return col;
        }

        internal static bool Overlap(Vector3 min, Vector3 max, Vector3 omin, Vector3 omax) =>
            min.x < omax.x && omin.x < max.x && min.y < omax.y && omin.y < max.y && min.z < omax.z && omin.z < max.z;

        static bool Touches(Vector3 p, Vector3 min, Vector3 max) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        internal static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        internal static Vector3 Axis(int axis, float d) => new Vector3(axis == 0 ? d : 0, axis == 1 ? d : 0, axis == 2 ? d : 0);
    }
}
