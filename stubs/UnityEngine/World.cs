// Stand-in for the Unity engine's runtime: the live objects, message dispatch, coroutines, cloning and
// destruction, scene loading, and the frame loop that EngineHost drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static int assetDepth;
        internal static int deferDepth;
        internal static bool inFrame;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
                }
                methods[key] = m;
            }
            return m;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Sends a message to one script; a method named Start may be a coroutine.</summary>
        internal static void Send(Component c, string name, params object[] args)
        {
            var mb = c as MonoBehaviour;
            if (ReferenceEquals(mb, null) || mb.destroyed)
            {
                return;
            }
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null)
            {
                return;
            }
            var routine = Invoke(m, mb, args) as IEnumerator;
            if (routine != null)
            {
                mb.StartCoroutine(routine);
            }
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            // A message that no script receives is dropped silently here, unlike Unity, whose
            // SendMessage logs an error by default when nothing receives it.
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (value != null && FindMethod(mb.GetType(), name, 1) != null)
                {
                    Send(mb, name, value);
                }
                else
                {
                    Send(mb, name);
                }
            }
        }

        internal static void Wake(Component c)
        {
            if (c.awoken)
            {
                return;
            }
            c.awoken = true;
            Send(c, "Awake");
            var b = c as Behaviour;
            if (!ReferenceEquals(b, null) && b.on && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                SetEnabledState(b, true);
            }
        }

        internal static void SetEnabledState(Behaviour b, bool value)
        {
            if (b.enabledSent == value)
            {
                return;
            }
            b.enabledSent = value;
            Send(b, value ? "OnEnable" : "OnDisable");
        }

        internal static void Walk(GameObject go, Func<GameObject, bool> enter, Action<GameObject> visit)
        {
            if (!enter(go))
            {
                return;
            }
            visit(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Walk(child.gameObject, enter, visit);
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            Walk(go, o => o == go || o.activeSelf, o =>
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (c.destroyed || !o.activeInHierarchy && active)
                    {
                        continue;
                    }
                    var b = c as Behaviour;
                    if (active)
                    {
                        if (!c.awoken)
                        {
                            if (deferDepth == 0)
                            {
                                Wake(c);
                            }
                        }
                        else if (!ReferenceEquals(b, null) && b.on)
                        {
                            SetEnabledState(b, true);
                        }
                    }
                    else if (c.awoken && !ReferenceEquals(b, null))
                    {
                        SetEnabledState(b, false);
                        coroutines.RemoveAll(co => ReferenceEquals(co.owner, b));
                    }
                }
            });
        }

        internal static void WakeAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!go.destroyed && go.activeInHierarchy && !c.destroyed)
                    {
                        Wake(c);
                    }
                }
            }
        }

        internal static IEnumerable<MonoBehaviour> Scripts()
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        internal static void Run(string message)
        {
            foreach (MonoBehaviour mb in Scripts())
            {
                if (mb.started && !mb.destroyed && mb.on && mb.gameObject.activeInHierarchy)
                {
                    Send(mb, message);
                }
            }
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!coroutines.Contains(co))
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                }
                else if (co.Ready(endOfFrame))
                {
                    co.Step();
                }
            }
        }

        // ----- cloning (Instantiate) -----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(source, map, pairs);
            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            if (!copy.asset && deferDepth == 0)
            {
                Walk(copy, o => o.activeInHierarchy, o =>
                {
                    foreach (Component c in o.components.ToArray())
                    {
                        if (!c.destroyed && o.activeInHierarchy)
                        {
                            Wake(c);
                        }
                    }
                });
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                var b = c as Behaviour;
                if (!ReferenceEquals(b, null))
                {
                    ((Behaviour)clone).on = b.on;
                }
                map[c] = clone;
                pairs.Add(new KeyValuePair<Component, Component>(c, clone));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: public fields and [SerializeField] ones of scripts, every field of
        /// the stand-ins' own components; references into the cloned hierarchy point at the copies.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Assembly-CSharp-firstpass";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)
                        || !(engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            // Values of other reference types, such as instances of plain serializable classes or
            // dictionaries, end up shared by the original and the copy, while Unity deep-copies
            // serializable classes and does not copy dictionaries at all.
            return value;
        }

        // ----- destruction and scenes -----

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            var go = obj as GameObject;
            if (ReferenceEquals(go, null))
            {
                var c = (Component)obj;
                // Destroying a Transform is skipped silently here, while Unity also refuses it but
                // logs an error.
                if (c is Transform)
                {
                    return;
                }
                Unload(c);
                c.gameObject.components.Remove(c);
                return;
            }
            if (!ReferenceEquals(go.transform.parentTransform, null))
            {
                go.transform.parentTransform.children.Remove(go.transform);
            }
            var all = new List<GameObject>();
            Walk(go, o => true, all.Add);
            foreach (GameObject o in all)
            {
                foreach (Component c in o.components.ToArray())
                {
                    Unload(c);
                }
                o.destroyed = true;
                objects.Remove(o);
            }
        }

        static void Unload(Component c)
        {
            var b = c as Behaviour;
            if (c.awoken && !ReferenceEquals(b, null))
            {
                SetEnabledState(b, false);
                Send(c, "OnDestroy");
            }
            c.destroyed = true;
            coroutines.RemoveAll(co => ReferenceEquals(co.owner, c));
        }

        internal static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && ReferenceEquals(go.transform.parentTransform, null) && !go.keep)
                {
                    DestroyNow(go);
                }
            }
            Application.loadedLevelName = name;
            Time.levelLoadTime = Time.time;
            Action build;
            if (scenes.TryGetValue(name, out build))
            {
                deferDepth++;
                try
                {
                    build();
                }
                finally
                {
                    deferDepth--;
                }
            }
            WakeAll();
        }

        internal static void EndOfFrame()
        {
            foreach (var pending in pendingDestroys.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.Key);
                }
            }
            inFrame = false;
            foreach (AsyncOperation op in pendingLoads.ToArray())
            {
                // An allowed load runs in full inside this end of frame, and isDone turns true
                // only once the new scene is built, where Unity loads asynchronously over several
                // frames.
                if (op.allowSceneActivation)
                {
                    pendingLoads.Remove(op);
                    LoadScene(op.sceneName);
                    op.isDone = true;
                }
            }
        }
    }

    /// <summary>
    /// The stand-in's host side: what Unity does outside the scripts. It advances frames, presses keys,
    /// registers prefabs and scene builders, and clears the world between runs.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>Advances one frame of the given length in seconds.</summary>
        public static void Frame(float seconds = 1f / 30)
        {
            Time.Advance(seconds);
            World.inFrame = true;
            Input.BeginFrame();
            foreach (MonoBehaviour mb in World.Scripts())
            {
                if (mb.awoken && !mb.started && !mb.destroyed && mb.on && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    World.Send(mb, "Start");
                }
            }
            // FixedUpdate and the physics step run once per frame with the frame's deltaTime,
            // unlike Unity, which runs them zero or more times a frame at the fixed timestep
            // Time.fixedDeltaTime.
            if (Time.timeScale > 0)
            {
                World.Run("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            World.Run("Update");
            World.RunCoroutines(false);
            World.Run("LateUpdate");
            World.RunCoroutines(true);
            World.EndOfFrame();
            Input.EndFrame();
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>
        /// Builds a prefab: objects made in build are assets (no messages, not found by Find). With a path,
        /// Resources.Load(path) returns it.
        /// </summary>
        public static GameObject RegisterPrefab(string path, Func<GameObject> build)
        {
            World.assetDepth++;
            GameObject root;
            try
            {
                root = build();
            }
            finally
            {
                World.assetDepth--;
            }
            if (path != null)
            {
                World.prefabs[path] = root;
            }
            return root;
        }

        /// <summary>Runs build whenever Application.LoadLevel loads the scene of that name.</summary>
        public static void RegisterScene(string name, Action build) { World.scenes[name] = build; }

        /// <summary>Clears the world, prefabs, scenes, saved prefs, time, keys and the random seed.</summary>
        public static void Reset()
        {
            foreach (GameObject go in World.objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            World.objects.Clear();
            World.coroutines.Clear();
            World.pendingDestroys.Clear();
            World.pendingLoads.Clear();
            World.prefabs.Clear();
            World.scenes.Clear();
            World.inFrame = false;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Clear();
            Physics.Reset();
            Application.loadedLevelName = string.Empty;
            Random.InitState(1);
        }
    }
}
