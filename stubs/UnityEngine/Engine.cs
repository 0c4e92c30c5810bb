// Stand-in for the Unity engine's player loop and 2D physics (not part of UnityEngine's API): the host
// builds scenes through it, runs frames, moves the finger, taps buttons and reads what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The host's scene builder, by build index.</summary>
        public static Action<int> build;
        /// <summary>Where PlayerPrefs are kept between launches.</summary>
        public static string prefsFile = "PlayerPrefs.txt";

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static int frame, pendingLevel = -1;
        internal static double time;
        static bool building;
        static Dictionary<FieldInfo, object> initial;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Starts the game as a new process would: statics as they first were (collections empty), PlayerPrefs read
        /// from their file, scene 0.</summary>
        public static void Launch()
        {
            objects.ForEach(g => g.destroyed = true);
            objects.Clear();
            routines.Clear();
            touching.Clear();
            frame = 0;
            time = 0;
            pendingLevel = -1;
            if (initial == null)
            {
                var stubs = typeof(Engine).Assembly;
                var types = build.Method.Module.Assembly.GetReferencedAssemblies().Select(Assembly.Load)
                    .Where(a => a.GetReferencedAssemblies().Any(n => n.Name == stubs.GetName().Name)).Append(stubs)
                    .SelectMany(a => a.GetTypes()).Where(t => t != typeof(Engine) && !t.ContainsGenericParameters).ToList();
                types.ForEach(t => RuntimeHelpers.RunClassConstructor(t.TypeHandle));
                initial = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsInitOnly && !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));
            }
            foreach (var (f, v) in initial)
                f.SetValue(null, v is IEnumerable && !(v is string) && !(v is Array) ? Activator.CreateInstance(v.GetType()) : v);
            PlayerPrefs.Load();
            Load(0);
        }

        /// <summary>Takes a built object out of the scene, to be instantiated later.</summary>
        public static GameObject Prefab(GameObject go)
        {
            var tree = Tree(go, true).ToList();
            objects.RemoveAll(tree.Contains);
            return go;
        }

        /// <summary>One frame: Start, physics, Update, due coroutines and Invokes, OnGUI, then a level load.</summary>
        public static void Frame(Touch? finger = null)
        {
            Input.finger = finger;
            frame++;
            time += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            Physics();
            foreach (var b in Behaviours().Where(b => b.started)) Call(b, "Update");
            foreach (var r in routines.ToList().Where(r => r.frame <= frame && r.wake <= time + 1e-6)) Step(r);
            GUI.labels.Clear();
            foreach (var b in Behaviours().Where(b => b.started)) Call(b, "OnGUI");
            if (pendingLevel >= 0) Load(pendingLevel);
        }

        /// <summary>Taps the button on the active, visible object of that name, if it is interactable, in a frame.</summary>
        public static void Tap(string name)
        {
            var button = Scene().Where(g => g.name == name && Visible(g)).Select(g => g.GetComponent<UI.Button>()).FirstOrDefault(b => b != null);
            if (button != null && button.interactable) Guard(button.onClick.Invoke);
            Frame();
        }

        /// <summary>The screen: the scene's number, each visible sprite and text, interactable buttons, GUI labels.</summary>
        public static List<string> Show()
        {
            var lines = new List<string> { "scene " + Application.loadedLevel };
            foreach (var g in Scene().Where(Visible))
            {
                var p = g.transform.position;
                string at = $"{g.name} ({p.x:0.00}, {p.y:0.00})";
                foreach (var c in g.components)
                {
                    if (c is SpriteRenderer s && s.enabled) lines.Add(at + Look(s.sprite, s.color));
                    else if (c is UI.Image i) lines.Add(at + Look(i.sprite, i.color));
                    else if (c is Renderer r && r.enabled) lines.Add((at + " " + r.material?.name).TrimEnd());
                    else if (c is UI.Text t) lines.Add($"{g.name}: {t.text}");
                    else if (c is UI.Button b && b.interactable) lines.Add($"[{g.name}]");
                }
            }
            lines.AddRange(GUI.labels.Select(l => "gui: " + l));
            return lines;
        }

        static string Look(Sprite sprite, Color c) =>
            (sprite is null ? "" : " " + sprite.name) + (c.r == 1 && c.g == 1 && c.b == 1 ? "" : $" #{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}");

        static bool Visible(GameObject g) => Math.Abs(g.transform.lossyScale.x) > 1e-4 && Math.Abs(g.transform.lossyScale.y) > 1e-4;

        static void Load(int level)
        {
            pendingLevel = -1;
            foreach (var go in objects.Where(g => g.transform.parent is null && !g.kept).ToList()) DestroyNow(go);
            Application.loadedLevel = level;
            building = true;
            build(level);
            building = false;
            foreach (var go in objects.Where(g => g.transform.parent is null).ToList()) Wake(go);
        }

        internal static IEnumerable<GameObject> Scene() => objects.Where(g => g.transform.parent is null).ToList().SelectMany(g => Tree(g, false));

        static IEnumerable<GameObject> Tree(GameObject g, bool inactiveToo) => g.active || inactiveToo
            ? g.transform.children.ToList().SelectMany(c => Tree(c.gameObject, inactiveToo)).Prepend(g)
            : Enumerable.Empty<GameObject>();

        internal static IEnumerable<T> All<T>() => Scene().SelectMany(g => g.components.OfType<T>());

        static List<MonoBehaviour> Behaviours() => All<MonoBehaviour>().Where(b => b.enabled).ToList();

        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) { b.awoken = true; Call(b, "Awake"); }
            foreach (var c in go.transform.children.ToList()) Wake(c.gameObject);
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var go = new GameObject(source.name + (parent is null ? "(Clone)" : "")) { tag = source.tag, active = source.active };
            go.components.Clear();
            foreach (var c in source.components)
            {
                var copy = (Component)c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour b) b.awoken = b.started = false;
                if (copy is Transform t)
                {
                    go.transform = t;
                    t.children = new List<Transform>();
                    t.parentTransform = null;
                    t.parent = parent;
                }
            }
            foreach (var child in source.transform.children) Clone(child.gameObject, go.transform);
            return go;
        }

        internal static IEnumerator DestroyLater(GameObject go, float t)
        {
            yield return new WaitForSeconds(t);
            DestroyNow(go);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            go.transform.parent = null;
            foreach (var g in Tree(go, true)) g.destroyed = true;
            objects.RemoveAll(g => g.destroyed);
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner, routine = routine };
            if (routine is null) return r;
            routines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            if (!r.done && !(r.owner is not null && r.owner.Dead))
            {
                try { r.done = !r.routine.MoveNext(); }
                catch (Exception e) { Report(e); r.done = true; }
                r.frame = frame + 1;
                r.wake = r.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
                if (!r.done) return;
            }
            routines.Remove(r);
        }

        /// <summary>Calls a script's method by name, private too, as the engine's messages do.</summary>
        internal static object Call(object target, string method, params object[] args)
        {
            var m = target.GetType().GetMethod(method, Members);
            object result = null;
            if (m != null) Guard(() => result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args));
            return result;
        }

        // Like Unity, an exception in a script is logged and the game goes on.
        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            if (e is TargetInvocationException t) e = t.InnerException;
            Application.Log($"{e.GetType().Name}: {e.Message}", LogType.Exception);
        }

        /// <summary>Moves each dynamic body, then tests its colliders against every other one.</summary>
        static void Physics()
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var colliders = All<Collider2D>().ToList();
            // Only dynamic bodies move, one step a frame with no rotation, friction or drag, and
            // only their circle colliders are tested. Unlike Unity, box and polygon colliders on a
            // dynamic body never collide.
            foreach (var body in All<Rigidbody2D>().Where(r => !r.isKinematic).ToList())
            {
                var t = body.transform;
                float before = t.position.y;
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * Time.deltaTime);
                t.position += (Vector3)(body.velocity * Time.deltaTime);
                foreach (var a in body.gameObject.components.OfType<CircleCollider2D>())
                    foreach (var b in colliders)
                    {
                        if (!a.enabled || !b.enabled || b.Dead || b.gameObject == a.gameObject) continue;
                        Vector2 c = a.Center, q = b.Closest(c), n = c - q;
                        float r = a.WorldRadius;
                        if (n.magnitude > r + 1e-4f) continue;
                        var key = (a, b);
                        bool first = !touching.Contains(key);
                        if (a.isTrigger || b.isTrigger)
                        {
                            // Only OnTriggerEnter2D is sent, to both objects, on the first frame
                            // of an overlap. Unity also sends OnTriggerStay2D and OnTriggerExit2D,
                            // which never arrive here.
                            now.Add(key);
                            if (first) { Send(a.gameObject, "OnTriggerEnter2D", b); Send(b.gameObject, "OnTriggerEnter2D", a); }
                            continue;
                        }
                        if (b.usedByEffector)
                        {
                            // One-way: only a body falling onto it from above meets it, and rests there.
                            b.Bounds(out _, out var max);
                            if (body.velocity.y > 0 || (first && before < max.y - 0.1f)) continue;
                            // Unlike Unity's effector, the whole velocity is zeroed, sideways too,
                            // and the body is set straight onto the top of the box. For example, a
                            // circle of radius 0.25 whose centre has fallen to y -2.62 over a top
                            // at -2.8 is lifted by 0.07 to -2.55.
                            t.position += new Vector3(0, max.y + r - c.y);
                            body.velocity = Vector2.zero;
                        }
                        else
                        {
                            var normal = n.magnitude > 0 ? n.normalized : new Vector2(c.x < b.Center.x ? -1 : 1, 0);
                            t.position += (Vector3)(normal * (r - n.magnitude));
                            float into = body.velocity.x * normal.x + body.velocity.y * normal.y;
                            // The inward speed is reversed in full, a bounce with no loss, whereas
                            // Unity's default material has no bounciness.
                            if (into < 0) body.velocity -= normal * (2 * into);
                        }
                        now.Add(key);
                        if (first)
                        {
                            // Collision messages come only on first contact, each with one contact
                            // point. OnCollisionStay2D and OnCollisionExit2D, which Unity sends,
                            // are never sent here.
                            Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = new[] { new ContactPoint2D { point = q } } });
                            Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = new[] { new ContactPoint2D { point = q } } });
                        }
                    }
            }
            touching = now;
        }

        static void Send(GameObject go, string message, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, message, arg);
        }
    }
}
