// Stand-in for the Unity engine: sphere colliders, Physics.OverlapSphere and Physics.Raycast over
// the colliders on active objects, and cameras as plain orthographic projections.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual float Radius
        {
            get { return 0f; }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal override float Radius
        {
            get { return radius; }
        }
    }

    [Serializable]
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        private static IEnumerable<Collider> ActiveColliders()
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.enabled && !col.destroyed)
                    {
                        yield return col;
                    }
                }
            }
        }

        private static Vector3 Center(Collider c)
        {
            SphereCollider s = c as SphereCollider;
            return c.transform.position + (s != null ? s.center : Vector3.zero);
        }

        // A collider is found when its centre lies within radius plus its own radius.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in ActiveColliders())
            {
                if (Vector3.Distance(Center(c), position) <= radius + c.Radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in ActiveColliders())
            {
                Vector3 m = ray.origin - Center(c);
                float b = Vector3.Dot(m, ray.direction);
                float cc = m.sqrMagnitude - c.Radius * c.Radius;
                float disc = b * b - cc;
                if (disc < 0f)
                {
                    continue;
                }
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0f)
                {
                    t = 0f;
                }
                if ((cc <= 0f || b < 0f) && t < best)
                {
                    best = t;
                    hitInfo.collider = c;
                    hitInfo.distance = t;
                    hitInfo.point = ray.origin + ray.direction * t;
                }
            }
            return hitInfo.collider != null;
        }
    }

    // An orthographic camera looking along its forward direction; the screen is pixelWidth x
    // pixelHeight and shows 2 * orthographicSize world units from bottom to top.
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float orthographicSize = 540f;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        private float UnitsPerPixel
        {
            get { return 2f * orthographicSize / pixelHeight; }
        }

        // The screen point's z is the distance along the camera's view direction.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - pixelWidth / 2f) * UnitsPerPixel, (position.y - pixelHeight / 2f) * UnitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / UnitsPerPixel + pixelWidth / 2f, local.y / UnitsPerPixel + pixelHeight / 2f, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }
}
