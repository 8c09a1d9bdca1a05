// Stand-in of the Unity engine's built-in components that the game's scripts call: Camera,
// GUITexture, sphere colliders and Physics.Raycast, CharacterController on a flat ground at y = 0,
// Rigidbody and ParticleSystem. Nothing is rendered.
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Camera : Behaviour
    {
        public float fov = 60f;

        public static Camera mainCamera
        {
            get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go ? go.GetComponent<Camera>() : null; }
        }

        // From the camera's position and rotation through a screen point, by fov and aspect.
        public Ray ScreenPointToRay(Vector3 p)
        {
            float tan = System.MathF.Tan(fov * System.MathF.PI / 360f);
            var d = new Vector3((2 * p.x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * p.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    // Placed on screen at its transform's position (0..1 of the screen) plus its pixel inset.
    public class GUITexture : Behaviour
    {
        public Color color = Color.gray;
        public Rect pixelInset;

        public Rect GetScreenRect()
        {
            Vector3 p = transform.position;
            return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
        }

        public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        // The nearest sphere collider of an active object in the layer mask.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = maxDistance };
            foreach (var s in Object.FindObjectsOfType<SphereCollider>().Where(s => (1 << s.gameObject.layer & layerMask) != 0))
            {
                Vector3 oc = ray.origin - s.transform.position;
                float b = Vector3.Dot(oc, ray.direction), disc = b * b - Vector3.Dot(oc, oc) + s.radius * s.radius;
                if (disc < 0) continue;
                float t = -b - System.MathF.Sqrt(disc);
                if (t < 0) t = -b + System.MathF.Sqrt(disc);
                if (t < 0 || t > hit.distance) continue;
                hit = new RaycastHit { collider = s, point = ray.origin + ray.direction * t, distance = t };
            }
            return hit.collider != null;
        }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get { return transform.position.y <= 0f; } }

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            if (p.y < 0f) p.y = 0f;
            transform.position = p;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        // A force held for one physics step of 0.02 s on a unit mass; the body is not moved further.
        public void AddForce(Vector3 force) { velocity = velocity + force * 0.02f; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
    }
}
