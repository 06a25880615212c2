// Stand-in for the Unity player loop: scene loading, Awake/Start, FixedUpdate steps with their
// trigger contacts, Update, coroutines and deferred Destroy. It also holds the calls that a host
// needs and Unity keeps inside: register a scene builder, queue input, run a frame, read the log
// and the sounds played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances by a fixed 1/30 second, unlike Unity, where deltaTime follows real
        /// frame time.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        public static readonly List<string> log = new List<string>();
        public static readonly List<string> sounds = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        private static string sceneToLoad;
        private static bool loading;
        private static float fixedTime;
        private static int frameCount;

        private class Routine { public MonoBehaviour owner; public IEnumerator body; public float wakeTime; public int frame; }

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // As in Unity, the scene is replaced at the end of the current frame.
        public static void LoadScene(string name) => sceneToLoad = name;

        public static void QueueKey(string key) => Input.nextKeys.Add(key);

        public static void QueueTouch(Touch touch) => Input.nextTouches.Add(touch);

        // Keeps a GameObject out of the scene, as a prefab asset that Instantiate copies.
        public static void MakePrefab(GameObject prefab) => objects.Remove(prefab);

        public static void Frame()
        {
            frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();

            foreach (Behaviour b in Live()) if (!b.started) { b.started = true; Send(b, "Start", null); }

            fixedTime += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (Behaviour b in Live()) Send(b, "FixedUpdate", null);
                Triggers();
            }
            Time.deltaTime = frameDelta;

            foreach (Behaviour b in Live()) Send(b, "Update", null);

            foreach (Routine r in routines.ToArray())
            {
                // Here a coroutine stops only when its owner is destroyed; Unity also stops it
                // when the owner's GameObject is deactivated.
                if (r.owner.destroyed) routines.Remove(r);
                else if (r.frame < frameCount && Time.time >= r.wakeTime) Step(r);
            }

            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();

            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject o in objects.ToArray()) DestroyNow(o);
                routines.Clear();
                contacts.Clear();
                loading = true;
                scenes[name]();
                loading = false;
                foreach (GameObject o in objects.ToArray()) foreach (Component c in o.components.ToArray()) Awaken(c);
            }
        }

        // Active, enabled behaviours; Awake comes first for those that have not had it.
        private static List<Behaviour> Live()
        {
            List<Behaviour> live = new List<Behaviour>();
            foreach (GameObject o in objects.ToArray())
            {
                if (o.destroyed || !o.activeInHierarchy) continue;
                foreach (Component c in o.components.ToArray())
                {
                    if (c is Behaviour b && !b.destroyed)
                    {
                        Awaken(b);
                        if (b.enabled) live.Add(b);
                    }
                }
            }
            return live;
        }

        internal static void Awaken(Component c)
        {
            if (c is Behaviour b && !b.awoken && !loading && c.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake", null);
            }
        }

        // Calls a message on one component, private methods too; a method without parameters
        // takes a message that carries an argument. Returns whether the component has it.
        internal static bool Send(Component c, string method, object arg)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                }
                methods[(type, method)] = m;
            }
            if (m == null || c.destroyed) return m != null;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        private static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            // Any yielded value other than WaitForSeconds waits one frame here, including a nested
            // coroutine, which Unity waits on until it finishes.
            r.wakeTime = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
        }

        internal static void Destroy(Object obj) => destroyQueue.Add(obj);

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) { if (c is Behaviour b && b.awoken) Send(c, "OnDestroy", null); c.destroyed = true; }
                go.transform.destroyed = true;
                objects.Remove(go);
            }
            obj.destroyed = true;
        }

        // A trigger collider that starts to overlap another sends OnTriggerEnter to both objects.
        private static void Triggers()
        {
            List<Collider> all = Collider.Active().ToList();
            contacts.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
            foreach (Collider a in all.Where(c => c.isTrigger))
            {
                foreach (Collider b in all)
                {
                    if (a == b || (b.isTrigger && contacts.Contains((b, a)))) continue;
                    bool touching = a.Overlaps(b);
                    if (touching && contacts.Add((a, b)))
                    {
                        // Only OnTriggerEnter is sent and no Rigidbody is needed; Unity also sends
                        // OnTriggerStay and OnTriggerExit, and reports trigger contacts only when
                        // one of the pair has a Rigidbody.
                        a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                        b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                    }
                    else if (!touching)
                    {
                        contacts.Remove((a, b));
                    }
                }
            }
        }
    }
}
