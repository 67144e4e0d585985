// Stand-in for the Unity engine's player loop, driven by the host's part (the example, the tests):
// scenes are built by the host, frames are run on request, and contacts are sent, not simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal float resumeAt;
        internal int startedFrame;
        internal bool done;
    }

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Action action, int frame)> later = new List<(Action, int)>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Action> resets = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static bool building;
        static string pendingScene;
        static float fixedTime;

        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static GameObject dragged;

        // The host's part: builds a scene by name (returns false when it has no such scene), and the
        // prefabs that Resources.Load finds.
        public static Func<string, bool> sceneBuilder;
        public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        // The host's physics, run on each fixed step.
        public static Action fixedStep;
        public static float frameTime = 1f / 60f;
        // What the game logs, the URLs it opens, the sounds it plays and the errors it raises, in order.
        public static readonly List<string> output = new List<string>();
        public static Action<string> printer;
        public static string sceneName = "";
        public static bool quit;
        // The network, as the ad services' stand-ins see it: the host turns it off and on.
        public static bool online = true;
        internal static int frame;

        public static IEnumerable<GameObject> sceneObjects => objects.Where(o => !o.destroyed && !o.transform.root.gameObject.prefab).ToList();

        internal static void OnReset(Action reset) => resets.Add(reset);

        internal static void Later(Action action) => later.Add((action, frame));

        // An ad service's answer on a later frame: a request made offline gets its failure, if it has
        // one; a request made online is answered only if the network is still on then.
        internal static void Answer(Action answer, Action failure = null)
        {
            if (online)
            {
                Later(() =>
                {
                    if (online)
                    {
                        answer();
                    }
                });
            }
            else if (failure != null)
            {
                Later(failure);
            }
        }

        internal static void Emit(string line)
        {
            output.Add(line);
            printer?.Invoke(line);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            later.Clear();
            toDestroy.Clear();
            resources.Clear();
            output.Clear();
            held.Clear();
            down.Clear();
            pressed.Clear();
            dragged = null;
            pendingScene = null;
            sceneName = "";
            quit = false;
            online = true;
            frame = 0;
            fixedTime = 0;
            Time.time = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Input.mousePosition = Vector3.zero;
            Application.targetFrameRate = -1;
            PlayerPrefs.prefs.Clear();
            Random.InitState(0);
            resets.ForEach(r => r());
        }

        // Settings of the project that the code relies on: layer names, scene build order, identifier.
        internal static readonly Lazy<JsonElement> settings = new Lazy<JsonElement>(() =>
            JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ProjectSettings.json"))).RootElement);

        public static GameObject Find(string name) => sceneObjects.FirstOrDefault(o => o.name == name);

        public static void MakePrefab(GameObject go) => go.prefab = true;

        // Loads a scene at once, as the engine does with the first scene.
        public static void Load(string name)
        {
            pendingScene = name;
            ApplySceneLoad();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        public static void Seconds(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / frameTime - 1e-4));
        }

        public static void Press(KeyCode key)
        {
            held.Add(key);
            pressed.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        public static void Drag(GameObject target) => dragged = target;

        // A frame; the host's input (a click) comes in it after the Start calls, before the Update calls.
        public static void Frame(Action input = null)
        {
            frame++;
            Time.unscaledDeltaTime = frameTime;
            Time.unscaledTime += frameTime;
            // Every frame lasts exactly frameTime. Unity's frames vary in length, and its
            // deltaTime is capped by maximumDeltaTime.
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            down = pressed;
            pressed = new HashSet<KeyCode>();

            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && Running(b))
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }

            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                // Only the host's fixedStep runs on each fixed step. No script's FixedUpdate is
                // called here, and no LateUpdate follows the Update calls, unlike Unity's player
                // loop, which calls both on scripts.
                Guard(() => fixedStep?.Invoke());
            }

            if (input != null)
            {
                Guard(input);
            }

            if (dragged != null)
            {
                Send(dragged, "OnMouseDrag", null);
            }

            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && Running(b))
                {
                    Call(b, "Update", null);
                }
            }

            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner != null)
                {
                    // A method name with no matching method is skipped silently, because Call
                    // returns null. Unity logs an error when Invoke can't find the method.
                    Call(inv.owner, inv.method, null);
                }
            }

            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && c.startedFrame < frame && Time.time >= c.resumeAt)
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);

            foreach (var l in later.Where(l => l.frame < frame).ToList())
            {
                later.Remove(l);
                Guard(l.action);
            }

            foreach (Animator a in Components<Animator>().Where(a => a.live && a.gameObject.activeInHierarchy))
            {
                a.Advance(Time.deltaTime);
            }

            Camera cam = Camera.main;
            foreach (Renderer r in Components<Renderer>())
            {
                bool visible = cam != null && r.enabled && r.gameObject.activeInHierarchy && cam.Sees(r.transform.position);
                // Visibility here depends only on the main camera's rectangle and the object's
                // position, and only OnBecameInvisible is sent. Unity uses the renderer's bounds
                // and every camera, and it also sends OnBecameVisible.
                if (r.isVisible && !visible)
                {
                    r.isVisible = false;
                    Send(r.gameObject, "OnBecameInvisible", null);
                }
                r.isVisible = visible;
            }

            FlushDestroy();
            if (pendingScene != null)
            {
                ApplySceneLoad();
            }
        }

        internal static void RequestScene(string name) => pendingScene = name;

        static void ApplySceneLoad()
        {
            string name = pendingScene;
            pendingScene = null;
            // The current scene's objects are destroyed before the builder is asked. So an unknown
            // name leaves an empty scene with that name, whereas Unity logs the error and keeps
            // the scene it has.
            foreach (GameObject go in sceneObjects.Where(o => o.transform.parent == null && !o.persistent))
            {
                DestroyNow(go);
            }
            objects.RemoveAll(o => o.destroyed);
            sceneName = name;
            int before = objects.Count;
            building = true;
            bool known;
            try
            {
                known = sceneBuilder != null && sceneBuilder(name);
            }
            finally
            {
                building = false;
            }
            if (!known)
            {
                Emit("error: Scene '" + name + "' couldn't be loaded");
            }
            foreach (GameObject go in objects.Skip(before).ToList())
            {
                if (!go.transform.root.gameObject.prefab && go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToList())
                    {
                        Wake(c);
                    }
                }
            }
            FlushDestroy();
        }

        static bool InScene(GameObject go) => !go.destroyed && !go.transform.root.gameObject.prefab;

        static bool Running(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && InScene(b.gameObject);

        static List<MonoBehaviour> Behaviours() => Components<MonoBehaviour>();

        static List<T> Components<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in objects.ToList())
            {
                if (InScene(go))
                {
                    list.AddRange(go.components.OfType<T>());
                }
            }
            return list;
        }

        // Awake once, then OnEnable, for a component whose object is active.
        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour)
                {
                    Call(c, "Awake", null);
                }
            }
            if (c is Behaviour b && b.enabled && !b.live && c.gameObject.activeInHierarchy && !c.destroyed)
            {
                b.live = true;
                if (b is Animator a)
                {
                    a.Restart();
                }
                Call(b, "OnEnable", null);
            }
        }

        static void Sleep(Component c)
        {
            if (c.live)
            {
                c.live = false;
                Call(c, "OnDisable", null);
            }
            coroutines.ForEach(r => r.done |= r.owner == c);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.children.ToList())
            {
                foreach (GameObject child in Tree(t.gameObject))
                {
                    yield return child;
                }
            }
        }

        internal static void Added(Component c)
        {
            if (!building && InScene(c.gameObject))
            {
                Wake(c);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool was = go.activeInHierarchy;
            go.active = value;
            if (building || !InScene(go) || was == go.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject o in Tree(go).ToList())
            {
                if (o.activeInHierarchy == value || !value)
                {
                    foreach (Component c in o.components.ToList())
                    {
                        if (value)
                        {
                            Wake(c);
                        }
                        else
                        {
                            Sleep(c);
                        }
                    }
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        static void FlushDestroy()
        {
            foreach (Object obj in toDestroy.ToList())
            {
                DestroyNow(obj);
            }
            toDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            // A destroyed component gets OnDisable through Sleep but no OnDestroy. Unity calls
            // OnDestroy on a MonoBehaviour removed with Destroy.
            if (obj is Component comp)
            {
                Sleep(comp);
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            GameObject go = (GameObject)obj;
            go.transform.parent?.children.Remove(go.transform);
            foreach (GameObject o in Tree(go).ToList())
            {
                foreach (Component c in o.components.ToList())
                {
                    Sleep(c);
                    if (c.awoken && c is MonoBehaviour)
                    {
                        Call(c, "OnDestroy", null);
                    }
                }
            }
            foreach (GameObject o in Tree(go).ToList())
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        // A copy of the object with its components and children; references inside it point into the copy.
        internal static Object Clone(Object original, Transform parent, Tuple<Vector3, Quaternion> place)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(source, map);
            building = wasBuilding;
            copy.name = source.name + "(Clone)";
            foreach (Object o in map.Values)
            {
                if (o is Component c && !(c is Transform))
                {
                    Remap(c, map);
                    c.OnCopied();
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            if (place != null)
            {
                copy.transform.position = place.Item1;
                copy.transform.rotation = place.Item2;
            }
            if (!building && InScene(copy) && copy.activeInHierarchy)
            {
                foreach (GameObject o in Tree(copy).Where(g => g.activeInHierarchy).ToList())
                {
                    o.components.ToList().ForEach(Wake);
                }
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Skip(1))
            {
                Component cc = (Component)c.ShallowCopy();
                cc.gameObject = copy;
                cc.awoken = cc.live = cc.started = false;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// References are remapped only in fields, arrays and generic lists that the component
        /// holds directly. Unity's Instantiate also remaps references inside nested serializable
        /// classes.
        /// </summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (value is Array array)
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
                            {
                                copy.SetValue(me, i);
                            }
                        }
                        f.SetValue(c, copy);
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        IList copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object e in list)
                        {
                            copy.Add(e is Object oe && map.TryGetValue(oe, out Object me) ? me : e);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        // A method of the component found by name, private ones and base classes' included.
        static MethodInfo[] Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(b => b.GetBaseDefinition() == m.GetBaseDefinition())));
                }
                found = list.ToArray();
                methods[(type, name)] = found;
            }
            return found;
        }

        internal static object Call(Component target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name).OrderByDescending(x => x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault();
            if (m == null)
            {
                return null;
            }
            object result = null;
            Guard(() => result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null));
            return result;
        }

        // As in the engine, an exception in a script is reported and the frame goes on.
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Emit("error: " + inner.GetType().Name + ": " + inner.Message + " " + inner.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
            }
        }

        public static void Send(GameObject target, string name, object arg)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.destroyed)
                {
                    Call(b, name, arg);
                }
            }
        }

        // Contacts and triggers between two objects, sent to both as the engine's physics would.
        public static void Trigger(GameObject a, GameObject b, string phase = "Enter")
        {
            Collider2D ca = a.GetComponent<Collider2D>();
            Send(a, "OnTrigger" + phase + "2D", b.GetComponent<Collider2D>());
            Send(b, "OnTrigger" + phase + "2D", ca);
        }

        public static void Collide(GameObject a, GameObject b, string phase, params ContactPoint2D[] contactsOnA)
        {
            ContactPoint2D[] onB = contactsOnA.Select(p => new ContactPoint2D(p.point, -p.normal)).ToArray();
            Collision2D forB = new Collision2D(a, onB);
            Send(a, "OnCollision" + phase + "2D", new Collision2D(b, contactsOnA));
            Send(b, "OnCollision" + phase + "2D", forB);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null || !owner.gameObject.activeInHierarchy)
            {
                Emit("error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name, startedFrame = frame };
            coroutines.Add(c);
            Step(c);
            c.startedFrame = frame;
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed)
            {
                c.done = true;
                return;
            }
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more)
            {
                c.done = true;
                return;
            }
            c.startedFrame = frame;
            // keepWaiting is read only once, at the yield, and costs one extra frame; it is not
            // polled each frame as in Unity. Any other yielded value, including a nested
            // IEnumerator or Coroutine, waits one frame, where Unity would wait for it to finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            if (c.routine.Current is CustomYieldInstruction y && y.keepWaiting)
            {
                c.startedFrame = frame + 1;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            coroutines.ForEach(c => c.done |= c.owner == owner && (name == null || c.name == name));
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add((owner, method, Time.time + time));
        }
    }
}
