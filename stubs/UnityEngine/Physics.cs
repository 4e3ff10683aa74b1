// Stand-in for Unity's physics queries (UnityEngine), written for this project: rays against the box colliders of active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>
        /// Every enabled box collider of an active object on a layer in the mask that the ray meets within maxDistance.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in Host.s_Objects.ToArray())
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                float distance;
                if (Meets(ray, box, maxDistance, out distance))
                {
                    hits.Add(new RaycastHit { collider = box, distance = distance, point = ray.origin + ray.direction * distance });
                }
            }
            return hits.ToArray();
        }

        /// <summary>
        /// The slab test in the box's own space, where the ray's parameter stays the world distance.
        /// </summary>
        private static bool Meets(Ray ray, BoxCollider box, float maxDistance, out float distance)
        {
            Transform t = box.transform;
            Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
            Vector3 d = Vector3.Divide(Quaternion.Inverse(t.rotation) * ray.direction, t.lossyScale);
            float[] origin = { o.x, o.y, o.z };
            float[] dir = { d.x, d.y, d.z };
            float[] half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (Math.Abs(origin[i]) > half[i])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float a = (-half[i] - origin[i]) / dir[i];
                float b = (half[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            distance = near;
            return near <= far;
        }
    }
}
