// Stand-in of Unity for running the game's scripts outside Unity; not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction.normalized);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new() { value = v };
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Cast(Ray ray, float grow, out float near, out float far, out Vector3 normal)
        {
            var inv = Quaternion.Inverse(transform.rotation);
            var o = inv * (ray.origin - transform.position) - center;
            var d = inv * ray.direction;
            (near, far, normal) = (float.NegativeInfinity, float.PositiveInfinity, default);
            for (int i = 0; i < 3; i++)
            {
                float h = size[i] / 2 + grow, oi = o[i], di = d[i], s = -1;
                if (di == 0)
                {
                    if (oi < -h || oi > h) return false;
                    continue;
                }
                float a = (-h - oi) / di, b = (h - oi) / di;
                if (a > b) (a, b, s) = (b, a, 1);
                if (a > near) (near, normal) = (a, new Vector3(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0));
                far = MathF.Min(far, b);
            }
            normal = transform.rotation * normal;
            return near <= far && far >= 0;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Only BoxColliders are considered here, while Unity also hits other collider types.
        /// </summary>
        static IEnumerable<BoxCollider> Colliders(int mask) => Object.live.OfType<BoxCollider>()
            .Where(c => c.enabled && c.gameObject.activeInHierarchy && (mask >> c.gameObject.layer & 1) != 0);

        static RaycastHit Hit(BoxCollider c, Ray r, float t, Vector3 n) =>
            new() { collider = c, point = r.origin + r.direction * t, normal = n, distance = t };

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~4)
        {
            hitInfo = default;
            var best = maxDistance;
            foreach (var c in Colliders(layerMask))
                if (c.Cast(ray, 0, out var t, out _, out var n) && t >= 0 && t <= best)
                    (best, hitInfo) = (t, Hit(c, ray, t, n));
            return hitInfo.collider != null;
        }

        /// <summary>
        /// The sphere is approximated by growing each box by radius along its own axes, so near
        /// edges and corners this can report hits that Unity's rounded sweep would miss.
        /// </summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            var ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask))
                if (c.Cast(ray, radius, out var t, out _, out var n) && t <= maxDistance)
                    hits.Add(Hit(c, ray, MathF.Max(t, 0), n));
            return hits.ToArray();
        }
    }
}
