// Stand-in for Unity's physics and camera: box colliders, RaycastAll against them, and a main
// camera whose screen points are world x and y, looking along +z.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal static IEnumerable<Collider> Active() =>
            Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled);

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Mathf.Abs(d.x) * 2 < size.x + other.size.x && Mathf.Abs(d.y) * 2 < size.y + other.size.y && Mathf.Abs(d.z) * 2 < size.z + other.size.z;
        }

        // Slab test: the distance along the ray at which it enters the box, or -1.
        internal float Hit(Ray ray)
        {
            // Starting near at 0 counts a ray whose origin is inside the box as a hit at distance
            // 0; Unity raycasts miss such colliders.
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            Vector3 p = transform.position;
            float[] c = { p.x, p.y, p.z }, h = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (Mathf.Abs(o[i] - c[i]) > h[i]) return -1;
                    continue;
                }
                float t1 = (c[i] - h[i] - o[i]) / d[i], t2 = (c[i] + h[i] - o[i]) / d[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits come sorted nearest first here; Unity gives RaycastAll results in no set order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray) =>
            Collider.Active().Select(c => (c, t: c.Hit(ray))).Where(h => h.t >= 0).OrderBy(h => h.t)
                .Select(h => new RaycastHit { transform = h.c.transform, point = ray.origin + ray.direction * h.t }).ToArray();
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        public static Camera main => Engine.Objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
    }
}
