// Stand-in for the Unity engine (not Unity): time, input, camera, physics, animation, sound, sprites, UI,
// tilemaps and scenes, as far as src/ calls them. Nothing is rendered and no sound is made.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public static class Time
    {
        // The frame's time times timeScale.
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        internal static int button = -1;

        public static Vector3 mousePosition { get; internal set; }

        // True only in the frame in which the button went down.
        public static bool GetMouseButtonDown(int button) => button == Input.button;
    }

    public static class Application
    {
        public static void Quit() => Host.QuitAsked = true;
    }

    // An orthographic camera looking along +z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1920, pixelHeight = 1080;

        public float aspect => (float)pixelWidth / pixelHeight;

        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(
            (position.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect,
            (position.y / pixelHeight - 0.5f) * 2 * orthographicSize, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = position - transform.position;
            return new Vector3((d.x / (2 * orthographicSize * aspect) + 0.5f) * pixelWidth, (d.y / (2 * orthographicSize) + 0.5f) * pixelHeight, d.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(position), Vector3.forward);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;

        internal Vector3 Center => transform.position + center;
        // The point of the collider nearest to p.
        internal virtual Vector3 Closest(Vector3 p) => p;
        // How far along the ray the collider is first met; infinity where it is missed.
        internal virtual float Hit(Ray ray) => float.PositiveInfinity;

        internal static bool Touch(Collider a, Collider b) =>
            a is SphereCollider s ? Vector3.Distance(b.Closest(s.Center), s.Center) <= s.radius
            : b is SphereCollider ? Touch(b, a)
            : a is BoxCollider p && b is BoxCollider q && p.Min.x <= q.Max.x && q.Min.x <= p.Max.x
              && p.Min.y <= q.Max.y && q.Min.y <= p.Max.y && p.Min.z <= q.Max.z && q.Min.z <= p.Max.z;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 Min => Center - size / 2;
        internal Vector3 Max => Center + size / 2;

        internal override Vector3 Closest(Vector3 p) =>
            new Vector3(Math.Clamp(p.x, Min.x, Max.x), Math.Clamp(p.y, Min.y, Max.y), Math.Clamp(p.z, Min.z, Max.z));

        internal override float Hit(Ray ray)
        {
            float near = 0, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { Min.x, Min.y, Min.z }, hi = { Max.x, Max.y, Max.z };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : float.PositiveInfinity;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 Closest(Vector3 p) => Vector3.Distance(p, Center) <= radius ? p : Center + (p - Center).normalized * radius;

        internal override float Hit(Ray ray)
        {
            var oc = (ray.origin - Center).Num;
            float b = N.Vector3.Dot(oc, ray.direction.Num), disc = b * b - oc.LengthSquared() + radius * radius;
            if (disc < 0) return float.PositiveInfinity;
            float far = -b + MathF.Sqrt(disc);
            return far < 0 ? float.PositiveInfinity : Math.Max(0, -b - MathF.Sqrt(disc));
        }
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> All() => Host.Live().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { collider = All().Select(c => (c, t: c.Hit(ray))).Where(h => h.t <= maxDistance).OrderBy(h => h.t).FirstOrDefault().c };
            return hitInfo.collider is not null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            All().Where(c => Vector3.Distance(c.Closest(position), position) <= radius).ToArray();
    }

    /// <summary>
    /// Only stores integer parameters; no animation states or clips run, unlike Unity's Animator.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.GetValueOrDefault(name);

        internal override void Copied() => integers = new Dictionary<string, int>(integers);
    }

    public class AudioClip : Object { }

    // Plays nothing: it only keeps its clip and whether Play was called.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour { }

    // Editor drawing: nothing to do here.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }

    public class Tilemap : Component
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public Vector3 cellSize = Vector3.one;

        public Vector3Int WorldToCell(Vector3 position)
        {
            var d = position - transform.position;
            return new Vector3Int((int)MathF.Floor(d.x / cellSize.x), (int)MathF.Floor(d.y / cellSize.y), (int)MathF.Floor(d.z / cellSize.z));
        }

        public TileBase GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);

        public void SetTile(Vector3Int position, TileBase tile) => tiles[position] = tile;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int handle { get; internal set; }
    }

    // Scenes are built by the code that the example registers with Host.RegisterScene.
    public static class SceneManager
    {
        /// <summary>
        /// A name that was never registered throws when Host loads it at the end of the frame,
        /// whereas Unity only logs an error.
        /// </summary>
        public static void LoadScene(string sceneName) => Host.pending = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Host.scene, handle = Host.loads };
    }
}
