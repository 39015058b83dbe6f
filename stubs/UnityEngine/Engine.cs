// Stand-in for the rest of Unity's engine that the scripts call (not Unity itself): vectors, time, input,
// logging, random numbers, a ray cast against box colliders, cameras, renderers, the attributes and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public float this[int index] => index == 0 ? x : index == 1 ? y : z;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
        public override string ToString() { return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})"); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public static class Mathf
    {
        public static float Floor(float f) { return MathF.Floor(f); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Draws nothing; Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) { generator = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) { return minInclusive < maxExclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive; }
    }

    public enum KeyCode { Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, B, E, F, G, P, R, X }

    // The start sets what is pressed in a frame; it is let go at the frame's end.
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static float wheel;
        static bool leftClick;

        /// <summary>
        /// This is always the same fixed point, not a pixel position on the screen as in Unity.
        /// </summary>
        public static Vector3 mousePosition => new Vector3(0.5f, 0.5f, 0);
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? wheel : 0f; }
        /// <summary>
        /// Only the left button can be clicked here; other buttons always read as not pressed.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && leftClick; }

        internal static void Press(KeyCode key) { keysDown.Add(key); }
        internal static void Scroll(int notches) { wheel = notches * 0.1f; }
        internal static void Click() { leftClick = true; }
        internal static void Clear() { keysDown.Clear(); wheel = 0; leftClick = false; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            // Only BoxColliders take part here; Unity's Raycast also tests every other collider
            // type.
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                float? entry = box.Entry(ray);
                if (entry <= maxDistance && (hitInfo.collider == null || entry < hitInfo.distance))
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * entry.Value, distance = entry.Value, collider = box };
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        // How far along the ray it enters this box; none when it misses or starts inside.
        internal float? Entry(Ray ray)
        {
            // The box stays aligned with the world axes and takes neither the transform's rotation
            // nor its scale, both of which Unity applies to a BoxCollider.
            Vector3 low = transform.position + center - size / 2, high = low + size;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float from = ray.origin[axis], along = ray.direction[axis];
                if (MathF.Abs(along) < 1e-7f)
                {
                    if (from < low[axis] || from > high[axis]) return null;
                    continue;
                }
                float t1 = (low[axis] - from) / along, t2 = (high[axis] - from) / along;
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near <= far && near > 0 ? near : null;
        }
    }

    // The cursor stays at the screen's centre in this first-person game: the ray runs along the camera's forward.
    public class Camera : Behaviour
    {
        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(transform.position, transform.forward); }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Behaviour
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        public static void LoadScene(string sceneName) { pending = sceneName; }

        // At the end of the frame: unloads all but what DontDestroyOnLoad keeps, then builds the scene.
        internal static void LoadPending()
        {
            string sceneName = pending;
            pending = null;
            if (sceneName == null) return;
            foreach (GameObject go in World.objects.Where(g => g.transform.parent == null && !g.kept).ToArray()) World.Remove(go);
            // An unknown scene name throws here, while Unity logs an error and loads nothing.
            scenes[sceneName]();
        }
    }
}
