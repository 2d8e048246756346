// Stand-in for the Unity engine (not the engine): the scene's objects and components, and the
// frame loop that sends the engine's messages to the scripts, as ../shared/engine.md designs it.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's part: what the engine does between the scripts' calls.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static int frame;

        public static void Reset()
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            frame = 0;
            Time.time = Time.deltaTime = 0;
            Input.Clear();
            Physics.touching.Clear();
            SceneManager.active = "";
            SceneManager.next = null;
        }

        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var b in Behaviours(true))
            {
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            // FixedUpdate runs exactly once a frame with the frame's deltaTime, unlike Unity,
            // which runs it zero or more times a frame on a fixed time step.
            Each("FixedUpdate");
            Physics.Step();
            Each("Update");
            foreach (var b in Behaviours(false)) b.RunCoroutines();
            Each("LateUpdate");
            foreach (var o in objects.Where(o => o.dying).ToList()) o.Remove();
            if (SceneManager.next != null)
            {
                foreach (var o in objects.Where(o => o.InScene).ToList()) o.Remove();
                SceneManager.active = SceneManager.next;
                SceneManager.next = null;
            }
            Input.EndFrame();
        }

        internal static List<T> Live<T>()
        {
            return objects.Where(o => o.InScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static List<MonoBehaviour> Behaviours(bool enabledOnly)
        {
            return Live<MonoBehaviour>().Where(b => b.enabled || !enabledOnly).ToList();
        }

        static bool Alive(MonoBehaviour b)
        {
            return b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.destroyed;
        }

        static void Each(string message)
        {
            foreach (var b in Behaviours(true))
            {
                if (b.started && Alive(b)) b.Send(message);
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Dead => destroyed;

        static bool Null(Object o) => o is null || o.Dead;

        public static bool operator ==(Object a, Object b) => Null(a) || Null(b) ? Null(a) && Null(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !Null(o);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && Null(this);

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(GameObject obj)
        {
            obj.dying = true;
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy)
            {
                foreach (var b in copy.Behaviours().ToList()) b.Enable();
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool self = true, prefab, dying;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => self;
        /// <summary>
        /// activeInHierarchy is internal here, while Unity's GameObject.activeInHierarchy is
        /// public.
        /// </summary>
        internal bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.InScene);

        public void SetActive(bool value)
        {
            if (value == self) return;
            bool was = activeInHierarchy;
            self = value;
            if (was == activeInHierarchy || !InScene) return;
            foreach (var b in Behaviours().ToList())
            {
                if (value) b.Enable();
                else b.Disable();
            }
        }

        /// <summary>
        /// The behaviours of this object and of the children that are switched on themselves.
        /// </summary>
        internal IEnumerable<MonoBehaviour> Behaviours()
        {
            return components.OfType<MonoBehaviour>()
                .Concat(transform.children.Where(c => c.gameObject.self).SelectMany(c => c.gameObject.Behaviours()));
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type));
            if (c is MonoBehaviour b && activeInHierarchy && InScene) b.Enable();
            return c;
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just gives null here, unlike Unity, which throws for it.
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.InScene && o.activeInHierarchy && o.tag == tag).ToArray();
        }

        internal void Message(string message, object argument)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                if (b.enabled && activeInHierarchy) b.Send(message, argument);
            }
        }

        internal GameObject Copy(Transform parent)
        {
            // The copy keeps the original's name, unlike Unity's Instantiate, which adds "(Clone)"
            // to it.
            var o = new GameObject(name) { tag = tag, self = self };
            o.transform.Adopt(parent);
            o.transform.localPosition = transform.localPosition;
            o.transform.localRotation = transform.localRotation;
            o.transform.localScale = transform.localScale;
            foreach (var c in components.Skip(1)) o.Attach(c.Clone());
            foreach (var child in transform.children) child.gameObject.Copy(o.transform);
            return o;
        }

        /// <summary>
        /// Removal calls neither OnDisable nor OnDestroy on the object's scripts, unlike Unity,
        /// which sends both when it destroys an active object.
        /// </summary>
        internal void Remove()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (var b in components.OfType<MonoBehaviour>()) b.StopAllCoroutines();
            foreach (var child in transform.children.ToList()) child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        internal override bool Dead => gameObject.destroyed;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// enabled is a plain field here, so setting it sends no OnEnable or OnDisable, unlike
        /// Unity, whose enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        internal bool started, awoken;
        List<Routine> routines = new();

        class Routine
        {
            public IEnumerator body;
            public int frame;
            public float at;
        }

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.started = copy.awoken = false;
            copy.routines = new List<Routine>();
            return copy;
        }

        internal void Send(string message, params object[] arguments)
        {
            var key = (GetType(), message);
            if (!methods.TryGetValue(key, out var method)) methods[key] = method = GetType().GetMethod(message, Any);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : arguments, null);
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled) Send("OnEnable");
        }

        internal void Disable()
        {
            if (enabled) Send("OnDisable");
            StopAllCoroutines();
        }

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine };
            routines.Add(r);
            Step(r);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Any).Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = Engine.frame;
            r.at = Time.time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal void RunCoroutines()
        {
            foreach (var r in routines.ToList())
            {
                // The small margin lets a wait end on time although float sums of frame times drift.
                if (routines.Contains(r) && Engine.frame > r.frame && Time.time + 1e-4f >= r.at) Step(r);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new();

        /// <summary>
        /// parent is internal and read-only here, while Unity's Transform.parent is public and can
        /// be set.
        /// </summary>
        internal Transform parent { get; private set; }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Vector3.Unscale(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>
        /// Keeps the world position and rotation, as the engine does.
        /// </summary>
        public void SetParent(Transform parent)
        {
            var (p, r) = (position, rotation);
            Adopt(parent);
            position = p;
            rotation = r;
        }

        internal void Adopt(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            var turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self) localRotation = localRotation * turn;
            else rotation = turn * rotation;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }
    }
}
