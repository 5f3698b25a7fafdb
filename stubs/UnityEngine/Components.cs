// Stand-in for the Unity engine (not Unity's code): cameras, colliders, bodies, sound, lights, renderers,
// assets, yield instructions and enums. Nothing is simulated or drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Starts true here; a new Unity camera starts in perspective.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5;
        float? fixedAspect;
        public float aspect { get { return fixedAspect ?? (float)Screen.width / Screen.height; } set { fixedAspect = value; } }

        /// <summary>The enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Player.Objects)
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled && g.tag == "MainCamera" && g.activeInHierarchy) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// The mapping is orthographic whatever orthographic holds, so a perspective camera maps
        /// points as an orthographic one would, unlike Unity.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 local = new Vector3((p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                (local.y / (2 * orthographicSize) + 0.5f) * Screen.height, local.z);
        }

        /// <summary>
        /// Each ray points along the camera's forward axis, while Unity's rays from a perspective
        /// camera spread out from the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * Vector3.forward);
        }
    }

    /// <summary>A box at its transform's position, as large as its scale, axis-aligned.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
                return null;
            }
        }

        /// <summary>Hits the box from outside within maxDistance; a ray that starts inside misses it.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 c = transform.position, h = transform.lossyScale / 2;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] half = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (Math.Abs(o[i]) > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0 || near > maxDistance) return false;
            hitInfo.point = ray.origin + ray.direction * near;
            hitInfo.collider = this;
            return true;
        }
    }

    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, steerAngle, rpm;
        public float radius = 0.5f, suspensionDistance = 0.1f;
        public Vector3 center;
    }

    public static class Physics
    {
        /// <summary>The nearest collider box hit, wheels left out.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            Ray ray = new Ray(origin, direction);
            foreach (GameObject g in Player.Objects)
            {
                // Only the first collider of each object is tested, while Unity tests every
                // collider.
                Collider c = g.GetComponent<Collider>();
                RaycastHit hit;
                if (c == null || c is WheelCollider || !c.enabled || !g.activeInHierarchy || !c.Raycast(ray, out hit, distance)) continue;
                if (!any || (hit.point - origin).magnitude < (hitInfo.point - origin).magnitude) hitInfo = hit;
                any = true;
            }
            return any;
        }
    }

    public class Rigidbody : Component
    {
        bool kinematic;
        public Vector3 centerOfMass, velocity, angularVelocity;
        public RigidbodyConstraints constraints;
        public bool freezeRotation;
        /// <summary>A kinematic body keeps no velocity.</summary>
        public bool isKinematic
        {
            get { return kinematic; }
            set { kinematic = value; if (value) velocity = angularVelocity = Vector3.zero; }
        }
    }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets the flag and nothing sounds; isPlaying stays true until Stop, where Unity
        /// clears it when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Light : Behaviour { }

    /// <summary>No culling: enabling it sends OnBecameVisible, disabling it OnBecameInvisible.</summary>
    public class Renderer : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                gameObject.SendMessage(value ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
        public Vector2 mainTextureOffset;
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Texture : Object
    {
        public int width, height;
        public override string ToString() { return "Texture " + width + "x" + height; }
    }

    public class Texture2D : Texture
    {
        public byte[] data;
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }

        /// <summary>Takes the image's bytes; a PNG gives its size.</summary>
        public bool LoadImage(byte[] bytes)
        {
            // Only PNG data is taken, while Unity's LoadImage also reads JPG.
            if (bytes == null || bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') return false;
            data = bytes;
            width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
            height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            return true;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get { return progress >= 1; } }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Func<bool> done;
        internal Coroutine(Func<bool> done) { this.done = done; }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }
    public enum SystemLanguage { Chinese, English, French, German, Japanese, Spanish }
    public enum TextureFormat { RGBA32, DXT1 }
    /// <summary>
    /// The numbers differ from Unity's, where Escape is 27 and A is 97, so a key cast to int gives
    /// other values here.
    /// </summary>
    public enum KeyCode { None, Escape, Space, Return, A, D, S, W, UpArrow, DownArrow, RightArrow, LeftArrow }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }
}
