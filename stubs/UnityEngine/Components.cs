// Stand-in for the Unity engine's built-in components: camera, renderers, animator, 2D physics bodies and
// queries (no simulation: the host sends contacts), sprites, textures, WWW and audio. No renderer, no sound.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera, but this ignores whether the
        /// Camera component itself is enabled.
        /// </summary>
        public static Camera main =>
            Host.sceneObjects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// Treats the camera as orthographic and unrotated, with the screen spanning twice
        /// orthographicSize in height. Unity also handles perspective and rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }

        internal bool Sees(Vector3 p)
        {
            Vector3 c = transform.position;
            return Mathf.Abs(p.x - c.x) <= HalfWidth && Mathf.Abs(p.y - c.y) <= orthographicSize;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public bool isVisible { get; internal set; }

        internal override void OnCopied() => isVisible = false;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;
    }

    // The controller is declared by the host: states with their clip's length and the state that follows, and
    // the animation events that a clip sends at given times. Undeclared states are only recorded.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, (float length, string next)> states = new Dictionary<string, (float, string)>();
        readonly List<(string state, float time, string function)> events = new List<(string, float, string)>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string defaultState;
        string current;
        float time;

        public void AddState(string name, float length, string next = null) => states[name] = (length, next);
        public void AddEvent(string state, float time, string function) => events.Add((state, time, function));

        public void Play(string stateName) => Play(stateName, 0, 0);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            current = stateName;
            time = states.TryGetValue(stateName, out var s) ? s.length * normalizedTime : 0;
        }

        /// <summary>
        /// Parameters are only stored and nothing here reads them, so they drive no transitions as
        /// they would in Unity.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = current };

        internal void Restart()
        {
            if (defaultState != null)
            {
                Play(defaultState);
            }
        }

        internal void Advance(float delta)
        {
            if (current == null || !states.TryGetValue(current, out var s) || time > s.length)
            {
                return;
            }
            string playing = current;
            float before = time;
            time += delta;
            foreach (var e in events.Where(e => e.state == playing && e.time > before && e.time <= time).ToList())
            {
                gameObject.SendMessage(e.function);
                if (current != playing)
                {
                    return;
                }
            }
            if (time >= s.length)
            {
                time = s.length + 1;
                if (s.next != null)
                {
                    Play(s.next);
                }
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue);
                Vector3 max = new Vector3(float.MinValue, float.MinValue);
                foreach (Vector2 corner in new[] { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, -1), new Vector2(1, 1) })
                {
                    // The transform's scale is not applied to the box, unlike Unity, whose
                    // collider bounds grow with the object's scale.
                    Vector3 p = transform.position + transform.rotation * new Vector3(offset.x + corner.x * size.x / 2, offset.y + corner.y * size.y / 2);
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
                }
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; }
        public Vector2 normal { get; }

        public ContactPoint2D(Vector2 point, Vector2 normal)
        {
            this.point = point;
            this.normal = normal;
        }
    }

    public class Collision2D
    {
        public Collision2D(GameObject other, ContactPoint2D[] contacts)
        {
            gameObject = other;
            this.contacts = contacts;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public ContactPoint2D[] contacts { get; }
        public bool enabled => true;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
    }

    // Queries answered from the active, enabled box colliders on the mask's layers.
    public static class Physics2D
    {
        static IEnumerable<BoxCollider2D> Colliders(int layerMask) =>
            Host.sceneObjects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled);

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            // Unity tests the rotated box itself. This instead rotates the size vector by the
            // angle, takes its absolute value as an axis-aligned box, and tests that against the
            // colliders' axis-aligned bounds.
            Bounds box = new Bounds(point, Quaternion.Euler(0, 0, angle) * size);
            box.size = new Vector3(Mathf.Abs(box.size.x), Mathf.Abs(box.size.y));
            return Colliders(layerMask).FirstOrDefault(c => c.bounds.Intersects(box));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D { distance = float.MaxValue };
            foreach (BoxCollider2D c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float enter = 0;
                float exit = distance;
                // Rotated boxes are hit on their axis-aligned bounds, not on their exact outline
                // as in Unity.
                bool hit = Slab(origin.x, d.x, b.min.x, b.max.x, ref enter, ref exit) && Slab(origin.y, d.y, b.min.y, b.max.y, ref enter, ref exit);
                if (hit && enter < best.distance)
                {
                    best = new RaycastHit2D { collider = c, distance = enter, point = origin + d * enter };
                }
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Mathf.Abs(d) < 1e-6f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            enter = Mathf.Max(enter, Mathf.Min(t1, t2));
            exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            return enter <= exit;
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    // No network here: the download completes at once with a blank placeholder texture.
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url)
        {
            this.url = url;
            texture = new Texture2D(1, 1) { name = url };
        }

        public string url { get; }
        public Texture2D texture { get; }
        public override bool keepWaiting => false;

        public void Dispose()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Host.Emit("sound: " + clip.name);
    }
}
