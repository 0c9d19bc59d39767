// Stand-in for Unity's player loop: scenes, prefabs, messages, coroutines, Invoke, Destroy and the frame
// order. Engine is the host's side of it (not Unity API): project settings, scene builders, prefabs,
// stepping a frame, feeding input and resetting for a test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal readonly string name;

        internal SceneData(string name)
        {
            this.name = name;
        }
    }

    public static class Engine
    {
        public static readonly HashSet<string> RewardedZones = new HashSet<string>();
        // The clips that audio sources started (Play and PlayOneShot), oldest first; the host empties it.
        public static readonly List<AudioClip> Sounds = new List<AudioClip>();
        internal static readonly HashSet<string> Tags = new HashSet<string> { "Untagged" };
        internal static readonly Dictionary<string, int> Layers = new Dictionary<string, int> { { "Default", 0 } };
        internal static readonly List<string> SortingLayers = new List<string> { "Default" };
        internal static readonly SceneData PrefabScene = new SceneData("(prefabs)");
        internal static readonly SceneData KeptScene = new SceneData("DontDestroyOnLoad");

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> objects = new List<GameObject>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due, int frame)> invokes = new List<(MonoBehaviour, string, float, int)>();
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static readonly List<(string name, bool additive)> loads = new List<(string, bool)>();
        static SceneData activeScene;
        static SceneData building;
        static bool makingPrefab;
        static float fixedTime;

        static Engine()
        {
            Reset(null);
        }

        internal static bool Building
        {
            get { return building != null; }
        }

        // ---- host API

        public static void DeclareTag(string tag)
        {
            Tags.Add(tag);
        }

        public static void DeclareLayer(int layer, string name)
        {
            Layers[name] = layer;
        }

        public static void DeclareSortingLayer(string name)
        {
            SortingLayers.Add(name);
        }

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        /// <summary>
        /// An object outside every scene: it never runs and is only cloned.
        /// </summary>
        public static GameObject MakePrefab(string name, params Type[] components)
        {
            makingPrefab = true;
            try
            {
                return new GameObject(name, components);
            }
            finally
            {
                makingPrefab = false;
            }
        }

        public static IEnumerable<string> LoadedScenes
        {
            get
            {
                foreach (SceneData s in loaded)
                    yield return s.name;
            }
        }

        /// <summary>
        /// The objects of the loaded scenes (and those kept by DontDestroyOnLoad), in creation order.
        /// </summary>
        public static List<GameObject> LiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                SceneData s = go.Scene;
                if (!go.IsDestroyed && (s == KeptScene || loaded.Contains(s)))
                    list.Add(go);
            }
            return list;
        }

        public static void Touch(int fingerId, Vector2 position)
        {
            List<Touch> touches = new List<Touch>(Input.current);
            int i = touches.FindIndex(t => t.fingerId == fingerId);
            Touch touch = new Touch { fingerId = fingerId, position = position };
            if (i >= 0)
                touches[i] = touch;
            else
                touches.Add(touch);
            Input.current = touches.ToArray();
        }

        public static void Untouch(int fingerId)
        {
            List<Touch> touches = new List<Touch>(Input.current);
            touches.RemoveAll(t => t.fingerId == fingerId);
            Input.current = touches.ToArray();
        }

        public static void SetPointer(Vector3 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>
        /// Forgets every scene object, routine and saved value, and points the data folder at dataPath.
        /// Prefabs and the project settings stay.
        /// </summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in objects)
            {
                if (go.Scene == PrefabScene)
                    continue;
                go.IsDestroyed = true;
                foreach (Component c in go.components)
                    c.IsDestroyed = true;
            }
            objects = objects.FindAll(go => !go.IsDestroyed);
            routines.Clear();
            invokes.Clear();
            Sounds.Clear();
            destroys.Clear();
            loads.Clear();
            loaded.Clear();
            activeScene = new SceneData("Untitled");
            loaded.Add(activeScene);
            building = null;
            fixedTime = 0;
            Time.time = Time.deltaTime = Time.unscaledTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.ResetState();
            Physics2D.ResetState();
            Application.dataFolder = dataPath;
            PlayerPrefs.ResetState();
            Facebook.Unity.FB.ResetState();
            Social.ResetState();
            GooglePlayGames.PlayGamesPlatform.ResetState();
            FuseSDK.ResetState();
        }

        /// <summary>
        /// One frame: fixed steps, Start, Update, coroutines and Invokes, LateUpdate, end-of-frame
        /// coroutines, destroys, scene loads.
        /// </summary>
        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledTime += dt;
            float scaled = dt * Time.timeScale;
            Time.deltaTime = scaled;
            Time.time += scaled;

            fixedTime += scaled;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                // Time.time keeps the frame's value during these FixedUpdate calls; inside
                // FixedUpdate Unity returns Time.fixedTime instead.
                Time.deltaTime = Time.fixedDeltaTime;
                // Only behaviours that have already run Start get FixedUpdate, and Start runs
                // after this loop, so a script that becomes ready this frame misses the frame's
                // fixed steps; Unity calls Start before a script's first FixedUpdate.
                foreach (MonoBehaviour mb in Running())
                    Send(mb, "FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.deltaTime = scaled;
            }

            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> toStart = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (!mb.started && mb.enabled && mb.awoken)
                        toStart.Add(mb);
                }
                if (toStart.Count == 0)
                    break;
                foreach (MonoBehaviour mb in toStart)
                {
                    if (mb && !mb.started && mb.enabled && mb.go.activeInHierarchy)
                    {
                        mb.started = true;
                        Send(mb, "Start");
                    }
                }
            }

            foreach (MonoBehaviour mb in Running())
            {
                if (mb && mb.enabled && mb.go.activeInHierarchy)
                    Send(mb, "Update");
            }

            foreach (Coroutine r in routines.ToArray())
            {
                if (r.done)
                    continue;
                if (!r.owner)
                {
                    r.done = true;
                    routines.Remove(r);
                    continue;
                }
                bool due = r.frame < Time.frameCount && (r.kind == 0
                    || (r.kind == 1 && Time.time >= r.resumeAt)
                    || (r.kind == 3 && (r.waitingFor == null || r.waitingFor.done)));
                if (due)
                    Advance(r);
            }

            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv))
                    continue;
                if (!inv.owner)
                {
                    invokes.Remove(inv);
                    continue;
                }
                if (inv.frame < Time.frameCount && Time.time >= inv.due)
                {
                    invokes.Remove(inv);
                    Call(inv.owner, inv.method, null);
                }
            }

            foreach (MonoBehaviour mb in Running())
            {
                if (mb && mb.enabled && mb.go.activeInHierarchy)
                    Send(mb, "LateUpdate");
            }

            foreach (Coroutine r in routines.ToArray())
            {
                if (!r.done && r.kind == 2 && r.owner)
                    Advance(r);
            }

            foreach (var d in destroys.ToArray())
            {
                if (Time.time >= d.due)
                {
                    destroys.Remove(d);
                    if (d.target)
                        DestroyNow(d.target);
                }
            }

            List<(string name, bool additive)> pending = new List<(string, bool)>(loads);
            loads.Clear();
            foreach (var load in pending)
                Build(load.name, load.additive);
        }

        // ---- objects

        internal static SceneData TargetScene
        {
            get { return building ?? activeScene; }
        }

        internal static void Register(GameObject go)
        {
            go.sceneData = makingPrefab ? PrefabScene : TargetScene;
            objects.Add(go);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && !mb.IsDestroyed)
                        list.Add(mb);
                }
            }
            return list;
        }

        static List<MonoBehaviour> Running()
        {
            return Behaviours().FindAll(mb => mb.started && mb.enabled);
        }

        internal static void Wake(Component c)
        {
            if (c.awoken || c.IsDestroyed)
                return;
            c.awoken = true;
            if (c is MonoBehaviour)
            {
                Serializer.FillDefaults(c, 0);
                Send(c, "Awake");
            }
            if (!c.IsDestroyed && c.IsEnabled && c.go.activeInHierarchy)
                SendEnable(c);
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeSelf)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy)
                    Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                WakeTree(child.gameObject);
        }

        static void SendEnable(Component c)
        {
            if (c.enableSent)
                return;
            c.enableSent = true;
            if (c is MonoBehaviour)
                Send(c, "OnEnable");
            c.OnEngineEnable();
        }

        static void SendDisable(Component c)
        {
            if (!c.enableSent)
                return;
            c.enableSent = false;
            if (c is MonoBehaviour)
                Send(c, "OnDisable");
            c.OnEngineDisable();
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (value)
                SendEnable(b);
            else
                SendDisable(b);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (Building || go.Scene == PrefabScene)
                return;
            Propagate(go, active, true);
        }

        static void Propagate(GameObject go, bool active, bool first)
        {
            if (!first && !go.activeSelf)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (active)
                {
                    if (!c.awoken)
                        Wake(c);
                    else if (c.IsEnabled)
                        SendEnable(c);
                }
                else
                {
                    SendDisable(c);
                    if (c is MonoBehaviour mb)
                        StopRoutines(mb, null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Propagate(child.gameObject, active, false);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add((target, Time.time + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (target is GameObject go)
            {
                if (go.activeInHierarchy)
                    Propagate(go, false, true);
                Kill(go);
                Transform parent = go.transform.parentTransform;
                if (parent != null)
                    parent.children.Remove(go.transform);
            }
            else if (target is Transform)
            {
                Debug.LogError("Destroy on " + target.name + "'s Transform: a Transform goes only with its GameObject");
            }
            else if (target is Component c)
            {
                SendDisable(c);
                KillComponent(c);
                c.go.components.Remove(c);
            }
            else
            {
                target.IsDestroyed = true;
            }
        }

        static void Kill(GameObject go)
        {
            if (go.IsDestroyed)
                return;
            foreach (Transform child in go.transform.children.ToArray())
                Kill(child.gameObject);
            foreach (Component c in go.components.ToArray())
                KillComponent(c);
            go.IsDestroyed = true;
            objects.Remove(go);
        }

        static void KillComponent(Component c)
        {
            if (c.IsDestroyed)
                return;
            if (c.awoken && c is MonoBehaviour)
                Send(c, "OnDestroy");
            c.IsDestroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopRoutines(mb, null);
                CancelInvokes(mb);
            }
        }

        // ---- Instantiate

        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs)
                Serializer.CopyFields(from, to, map);
            if (parent != null)
                root.transform.SetParent(parent, false);
            if (place)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            if (!Building && root.activeInHierarchy)
                WakeTree(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            bool rect = source.transform is RectTransform;
            GameObject copy = new GameObject(source.name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.activeFlag = source.activeFlag;
            copy.tagValue = source.tagValue;
            copy.layerValue = source.layerValue;
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.IsDestroyed)
                    continue;
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.go = copy;
                copy.components.Add(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        // ---- messages

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>
        /// Sends a message to every MonoBehaviour of an object, disabled ones too (as Unity does for
        /// physics messages).
        /// </summary>
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.IsDestroyed)
                    Send(c, message, arg);
            }
        }

        internal static void Send(Component c, string message, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null)
                return;
            Call(c, m, arg);
        }

        static void Call(Component c, string method, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), method);
            if (m == null)
                Debug.LogError("Invoke: " + c.GetType().Name + " has no method " + method);
            else
                Call(c, m, arg);
        }

        static void Call(Component c, MethodInfo m, object arg)
        {
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Advance(r);
            return r;
        }

        static void Advance(Coroutine r)
        {
            bool more;
            try
            {
                more = r.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || r.done)
            {
                r.done = true;
                routines.Remove(r);
                return;
            }
            object current = r.routine.Current;
            r.frame = Time.frameCount;
            r.waitingFor = null;
            if (current is WaitForSeconds wait)
            {
                r.kind = 1;
                r.resumeAt = Time.time + wait.seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                r.kind = 2;
            }
            else if (current is Coroutine inner)
            {
                r.kind = 3;
                r.waitingFor = inner;
            }
            else if (current is IEnumerator nested)
            {
                r.kind = 3;
                r.waitingFor = StartRoutine(r.owner, nested);
            }
            else
            {
                r.kind = 0;
            }
        }

        /// <summary>
        /// Stops the owner's coroutines running routine, or all of them when routine is null.
        /// </summary>
        internal static void StopRoutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine r in routines.ToArray())
            {
                if (r.owner == (object)owner && (routine == null || r.routine == routine))
                {
                    r.done = true;
                    routines.Remove(r);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + delay, Time.frameCount));
        }

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            invokes.RemoveAll(i => i.owner == (object)owner);
        }

        // ---- scenes

        internal static void QueueLoad(string name, bool additive)
        {
            loads.Add((name, additive));
        }

        static void Build(string name, bool additive)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("LoadScene: no scene named " + name + " is registered");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in LiveObjects())
                {
                    if (go.transform.parentTransform == null && go.Scene != KeptScene && !go.IsDestroyed)
                        DestroyNow(go);
                }
                loaded.Clear();
            }
            SceneData scene = new SceneData(name);
            loaded.Add(scene);
            if (!additive)
                activeScene = scene;
            building = scene;
            try
            {
                build();
            }
            finally
            {
                building = null;
            }
            // Taken before any Awake, since an Awake may move its object into another scene.
            foreach (GameObject go in objects.FindAll(o => o.Scene == scene))
            {
                if (!go.IsDestroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (go.activeInHierarchy)
                            Wake(c);
                    }
                }
            }
        }

        internal static bool Unload(string name)
        {
            SceneData scene = loaded.Find(s => s.name == name);
            if (scene == null)
                return false;
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.parentTransform == null && go.Scene == scene && !go.IsDestroyed)
                    DestroyNow(go);
            }
            loaded.Remove(scene);
            // Unloading the last loaded scene succeeds here and leaves a new empty Untitled scene
            // active; Unity refuses to unload the last loaded scene.
            if (activeScene == scene)
                activeScene = loaded.Count > 0 ? loaded[0] : new SceneData("Untitled");
            return true;
        }
    }

    /// <summary>
    /// What Unity's serializer does for the scripts: which fields it keeps, the defaults it leaves and
    /// the copies Instantiate makes.
    /// </summary>
    internal static class Serializer
    {
        static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> Fields(Type type, bool onlySerialized)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral)
                        continue;
                    if (onlySerialized && !IsSerialized(f))
                        continue;
                    list.Add(f);
                }
            }
            return list;
        }

        static List<FieldInfo> SerializedFields(Type type)
        {
            if (!serialized.TryGetValue(type, out List<FieldInfo> list))
                serialized[type] = list = Fields(type, true);
            return list;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.GetCustomAttribute<NonSerializedAttribute>() != null)
                return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                return false;
            return IsSerializable(f.FieldType);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            // Nested collections pass this check (an array of arrays, a list of lists, a list of
            // arrays); Unity's serializer skips such fields.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(object).Assembly)
                return false;
            // Any struct outside the core library counts as serializable here, with or without
            // [Serializable]; Unity serializes a custom struct only when it is marked
            // [Serializable].
            if (t.IsValueType)
                return true;
            return IsSerializableClass(t);
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
                && t.GetCustomAttribute<SerializableAttribute>() != null && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        /// <summary>
        /// Leaves no serialized list, array, string or [Serializable] class field null.
        /// </summary>
        internal static void FillDefaults(object target, int depth)
        {
            if (depth > 7 || !(target is MonoBehaviour || IsSerializableClass(target.GetType())))
                return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string))
                        value = "";
                    else if (t.IsArray)
                        value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                        value = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t))
                        value = Activator.CreateInstance(t, true);
                    else
                        continue;
                    f.SetValue(target, value);
                }
                if (value is IList items && !(value is string))
                {
                    foreach (object item in items)
                    {
                        if (item != null && IsSerializableClass(item.GetType()))
                            FillDefaults(item, depth + 1);
                    }
                }
                else if (IsSerializableClass(value.GetType()))
                {
                    FillDefaults(value, depth + 1);
                }
            }
        }

        /// <summary>
        /// A script keeps its serialized fields; a built-in component keeps all its state. References
        /// into the cloned hierarchy point at the clone.
        /// </summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool script = from is MonoBehaviour;
            if (from is Behaviour b)
                ((Behaviour)to).enabledFlag = b.enabledFlag;
            foreach (FieldInfo f in script ? SerializedFields(from.GetType()) : Fields(from.GetType(), false))
                f.SetValue(to, Copy(f.GetValue(from), map, script));
        }

        static object Copy(object value, Dictionary<Object, Object> map, bool script)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            // A struct is returned whole, so its unserialized fields are copied too; Unity's
            // Instantiate carries over only the serialized fields of a struct held by a script.
            if (t.IsValueType || value is string || value is Delegate)
                return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Copy(array.GetValue(i), map, script), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    copy.Add(Copy(item, map, script));
                return copy;
            }
            if (t.Assembly != typeof(object).Assembly && t.IsClass && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in script ? SerializedFields(t) : Fields(t, false))
                    f.SetValue(copy, Copy(f.GetValue(value), map, script));
                return copy;
            }
            return value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.QueueLoad(sceneName, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Engine.QueueLoad(sceneName, mode == LoadSceneMode.Additive);
            return new AsyncOperation();
        }

        public static bool UnloadScene(string sceneName)
        {
            return Engine.Unload(sceneName);
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// The body is empty, so there is no isDone, progress or allowSceneActivation as on Unity's
    /// AsyncOperation; a coroutine that yields one is resumed on the next frame as for a yield of
    /// null, not when the scene load has finished.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }
}
