// Stand-in for the Unity engine: cameras, colliders as world boxes, rays, rigidbodies and
// trigger events, and the per-frame input, time and cursor the host sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    #region Physics
    /// <summary>
    /// A collider is a box (center and size, scaled by the object) in world space.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        internal void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position + center, half = Vector3.Scale(size, transform.lossyScale) / 2;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = c - half;
            max = c + half;
        }

        internal bool Overlaps(Collider other)
        {
            Box(out Vector3 a0, out Vector3 a1);
            other.Box(out Vector3 b0, out Vector3 b1);
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
        }
    }

    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { }

    /// <summary>
    /// Moves its object directly: MovePosition and MoveRotation take effect at once.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider?.transform; } }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The nearest enabled collider box the ray enters, triggers included as in Unity; a box
        /// the ray starts in is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                c.Box(out Vector3 min, out Vector3 max);
                if (Enter(ray, min, max, out float t) && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Enter(Ray ray, Vector3 min, Vector3 max, out float t)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { t = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            t = near;
            return near > 0 && near <= far;
        }

        static List<Collider> Colliders() { return EngineHost.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList(); }

        /// <summary>
        /// Sends OnTriggerEnter to both sides when a rigidbody's collider starts to overlap a
        /// trigger.
        /// </summary>
        internal static void SendTriggers()
        {
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider body in all.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (Collider trigger in all.Where(c => c.isTrigger && c.gameObject != body.gameObject && c.Overlaps(body)))
                {
                    now.Add((body, trigger));
                    if (touching.Contains((body, trigger))) continue;
                    foreach (MonoBehaviour b in body.gameObject.GetComponents<MonoBehaviour>()) EngineHost.Invoke(b, "OnTriggerEnter", trigger);
                    foreach (MonoBehaviour b in trigger.gameObject.GetComponents<MonoBehaviour>()) EngineHost.Invoke(b, "OnTriggerEnter", body);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }

    /// <summary>
    /// A perspective camera looking along its forward axis over a screen of pixelWidth by
    /// pixelHeight.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int pixelWidth = 800, pixelHeight = 600;

        /// <summary>
        /// The first enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main { get { return EngineHost.Live().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }

        float Tan { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float aspect = (float)pixelWidth / pixelHeight;
            Vector3 local = new Vector3((2 * pos.x / pixelWidth - 1) * Tan * aspect, (2 * pos.y / pixelHeight - 1) * Tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        /// <summary>
        /// The pixel a world point shows at, and its depth, for the host's clicks.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspect = (float)pixelWidth / pixelHeight;
            return new Vector3((v.x / v.z / (Tan * aspect) + 1) * pixelWidth / 2, (v.y / v.z / Tan + 1) * pixelHeight / 2, v.z);
        }
    }
    #endregion

    #region Input
    public enum KeyCode { None = 0, Tab = 9, Return = 13, PageUp = 280, PageDown = 281 }

    /// <summary>
    /// Keys, mouse buttons, axes and the mouse position the host sets; presses and releases are
    /// the changes since the previous frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<object> held = new HashSet<object>(), previous = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(button); }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetKey(KeyCode key, bool pressed) { Set(key, pressed); }
        public static void SetMouseButton(int button, bool pressed) { Set(button, pressed); }
        static void Set(object key, bool pressed) { if (pressed) held.Add(key); else held.Remove(key); }

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            down.UnionWith(held.Except(previous));
            up.UnionWith(previous.Except(held));
            previous.Clear();
            previous.UnionWith(held);
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    /// <summary>
    /// A fixed step: every frame, Update's as FixedUpdate's, lasts fixedDeltaTime.
    /// </summary>
    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;
        public static float deltaTime { get { return fixedDeltaTime; } }
        public static float time;
        public static int frameCount;
    }
    #endregion
}
