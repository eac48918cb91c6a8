// Stand-in for the Unity engine (not Unity): the host's side that the example plays. It runs frames, takes
// the pointer, builds scenes by name, keeps prefabs out of the scene and tells that Quit was asked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine { internal MonoBehaviour owner; internal IEnumerator routine; internal double resume; }
        internal class Invoke { internal MonoBehaviour owner; internal string method; internal double next; internal float rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static string pending, scene;
        internal static int loads;
        // Scaled time since the start.
        internal static double time;

        public static bool QuitAsked { get; internal set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Keeps an object and its children out of the scene: nothing in it runs or is found.
        public static void Prefab(GameObject prefab)
        {
            var tree = Tree(prefab).ToList();
            objects.RemoveAll(tree.Contains);
        }

        // Puts the pointer at a pixel, with the button that went down in the next frame (-1 for none).
        public static void Mouse(Vector3 position, int button = -1)
        {
            Input.mousePosition = position;
            Input.button = button;
        }

        /// <summary>
        /// Only Awake, Start, Update, OnTriggerEnter and invoked methods are sent here; Unity also
        /// sends FixedUpdate, LateUpdate and OnDestroy.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Awaken(objects.ToList());
            foreach (var b in Behaviours())
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Triggers();
            foreach (var b in Behaviours())
                if (b.started && Runs(b)) Send(b, "Update");
            foreach (var r in routines.ToList())
                if (r.owner.Gone) routines.Remove(r);
                else if (time >= r.resume)
                {
                    routines.Remove(r);
                    Step(r);
                }
            foreach (var i in invokes.ToList())
                if (i.owner.Gone) invokes.Remove(i);
                else if (time >= i.next)
                {
                    i.next += i.rate;
                    Send(i.owner, i.method);
                }
            if (pending != null) Load();
            foreach (var o in doomed)
                if (o is GameObject g) foreach (var x in Tree(g)) x.destroyed = true;
                else o.destroyed = true;
            doomed.Clear();
            objects.RemoveAll(g => g.destroyed);
            Input.button = -1;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy);

        internal static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static bool Runs(Behaviour b) => b.enabled && !b.Gone && b.gameObject.activeInHierarchy;

        static void Send(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Awake reaches each behaviour once, as soon as its object is in the scene and active.
        static void Awaken(List<GameObject> list)
        {
            foreach (var b in list.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                if (!b.awoken && !b.Gone && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
        }

        internal static void Step(Routine r)
        {
            if (!r.routine.MoveNext()) return;
            r.resume = time + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }

        // Sends OnTriggerEnter to both objects of each pair of colliders that has just begun to overlap.
        static void Triggers()
        {
            var colliders = Physics.All().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Collider.Touch(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter", b);
                    foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter", a);
                }
            touching = now;
        }

        static bool Kept(GameObject g) => g.kept || g.transform.parent is not null && Kept(g.transform.parent.gameObject);

        // Destroys every object that DontDestroyOnLoad does not keep, then builds the named scene.
        static void Load()
        {
            foreach (var g in objects)
                if (!Kept(g)) g.destroyed = true;
            objects.RemoveAll(g => g.destroyed);
            scene = pending;
            pending = null;
            loads++;
            scenes[scene]();
            Awaken(objects.ToList());
        }

        // Instantiate: copies the object, its children and their components; references that point inside
        // the original point at the copy's own parts.
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var tree = Tree(original).ToList();
            foreach (var g in tree)
            {
                var copy = (GameObject)g.Clone();
                copy.kept = false;
                copy.components = g.components.Select(c =>
                {
                    var part = (Component)c.Clone();
                    part.Copied();
                    map[c] = part;
                    return part;
                }).ToList();
                map[g] = copy;
            }
            foreach (var part in map.Values) Remap(part, map);
            var copies = tree.Select(g => (GameObject)map[g]).ToList();
            copies[0].transform.parent = null;
            foreach (var g in copies.Skip(1)) g.transform.parent.children.Add(g.transform);
            copies[0].transform.localPosition = position;
            copies[0].transform.localRotation = rotation;
            objects.AddRange(copies);
            Awaken(copies);
            return copies[0];
        }

        /// <summary>
        /// Only fields that hold an Object or an Object[] are repointed; Unity's Instantiate also
        /// repoints references held in serialized lists.
        /// </summary>
        static void Remap(Object o, Dictionary<Object, Object> map)
        {
            for (var t = o.GetType(); t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(o);
                    if (value is Object u && map.TryGetValue(u, out var m)) f.SetValue(o, m);
                    else if (value is Object[] a && a.Any(e => e is not null && map.ContainsKey(e)))
                    {
                        var b = (Object[])a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (b[i] is not null && map.TryGetValue(b[i], out m)) b[i] = m;
                        f.SetValue(o, b);
                    }
                }
        }
    }
}
