/*
 * Stands in for the Unity engine's physics: box colliders on the world axes, raycasts against
 * them, and trigger messages (sent by Host).
 */
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;

        internal bool Overlaps(BoxCollider other)
        {
            return Enumerable.Range(0, 3).All(a => min[a] <= other.max[a] && other.min[a] <= max[a]);
        }
    }

    public class Rigidbody : Component
    {
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
        public Vector2 textureCoord { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
        }

        // The nearest non-trigger box within maxDistance whose layer is in layerMask, skipping any
        // box that holds the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float nearest = maxDistance;
            // Triggers are never hit here, and the default mask of -1 keeps layer 2. By default
            // Unity hits triggers and leaves out the Ignore Raycast layer.
            foreach (BoxCollider box in Host.Live<BoxCollider>().Where(b => !b.isTrigger && (layerMask & 1 << b.gameObject.layer) != 0))
            {
                float near = 0, far = nearest;
                for (int a = 0; a < 3; a++)
                {
                    float t1 = (box.min[a] - origin[a]) / dir[a], t2 = (box.max[a] - origin[a]) / dir[a];
                    if (dir[a] == 0)
                    {
                        // Parallel to this axis: in the slab for all t, or never.
                        t1 = origin[a] < box.min[a] || origin[a] > box.max[a] ? float.PositiveInfinity : float.NegativeInfinity;
                        t2 = float.PositiveInfinity;
                    }
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                bool holdsOrigin = Enumerable.Range(0, 3).All(a => box.min[a] <= origin[a] && origin[a] <= box.max[a]);
                if (near <= far && !holdsOrigin)
                {
                    Vector3 point = origin + dir * near;
                    nearest = near;
                    hitInfo.collider = box;
                    // Unity gives a zero textureCoord for a box collider. This stub maps the hit's
                    // x and z across the box to 0..1.
                    hitInfo.textureCoord = new Vector2((point.x - box.min.x) / box.size.x, (point.z - box.min.z) / box.size.z);
                }
            }
            return hitInfo.collider != null;
        }
    }
}
