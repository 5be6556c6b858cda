// Stand-in for the Unity engine (UnityEngine): colliders (spheres), Rigidbody, ray casts and Camera. Plain, for running the game without Unity.
using System;

namespace UnityEngine
{
    // A sphere at transform.position; world radius = radius x the largest lossyScale component.
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    public class Rigidbody : Component
    {
        public CollisionDetectionMode collisionDetectionMode { get; set; }
    }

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
    }

    public static class Physics
    {
        // Whether the ray enters an enabled collider of an active object (a ray starting inside a
        // sphere does not hit it, as in Unity).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (GameObject go in EngineLoop.Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is Collider col) || !col.enabled) continue;
                    Vector3 toCenter = go.transform.position - ray.origin;
                    float r = col.WorldRadius;
                    float along = Vector3.Dot(toCenter, ray.direction);
                    float offSq = toCenter.sqrMagnitude - along * along;
                    if (offSq > r * r || toCenter.sqrMagnitude <= r * r) continue;
                    float distance = along - (float)Math.Sqrt(r * r - offSq);
                    if (distance >= 0f) return true;
                }
            }
            return false;
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public float fieldOfView { get; } = 60f;

        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.Objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        // Perspective: vertical fieldOfView, Screen's aspect, from the camera's position along its view.
        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            float nx = 2f * screenPoint.x / Screen.width - 1f;
            float ny = 2f * screenPoint.y / Screen.height - 1f;
            Vector3 local = new Vector3(nx * tanHalf * aspect, ny * tanHalf, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
