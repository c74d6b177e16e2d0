// Stand-in for the Unity engine (UnityEngine): the player loop, lifecycle messages, scenes and the host's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: what the host calls instead of the engine's own player loop.
    /// Destroy and SceneManager.LoadScene never act at once: a scene loads at the beginning of the next Frame,
    /// destroyed objects go at the beginning and at the end of each Frame and at the end of a scene load.
    /// </summary>
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<GameObject> touched = new List<GameObject>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        private static List<Action> nextFrame = new List<Action>();
        private static string pendingScene;
        private static int suspended;

        /// <summary>Registers the builder that SceneManager.LoadScene(name) runs after clearing the old scene.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Runs one frame: a pending scene load, NextFrame actions, pending Starts, Updates, LateUpdates.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            FlushDestroys();
            if (pendingScene != null) LoadNow();
            var actions = nextFrame;
            nextFrame = new List<Action>();
            foreach (var action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            foreach (var due in timedDestroys.Where(d => d.Value <= Time.time).ToArray())
            {
                timedDestroys.Remove(due);
                Destroy(due.Key, 0f);
            }
            var behaviours = Behaviours();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                if (!Runs(behaviour)) continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // Each Frame sends only Start, Update and LateUpdate. FixedUpdate is never sent here,
            // unlike Unity, which calls it on its fixed time step.
            foreach (var behaviour in behaviours)
            {
                if (Runs(behaviour) && behaviour.started) Send(behaviour, "Update");
            }
            foreach (var behaviour in behaviours)
            {
                if (Runs(behaviour) && behaviour.started) Send(behaviour, "LateUpdate");
            }
            Input.EndFrame();
            FlushDestroys();
        }

        /// <summary>Runs the action at the beginning of the next Frame.</summary>
        public static void NextFrame(Action action) => nextFrame.Add(action);

        /// <summary>The key is down (GetKeyDown and GetKey) during the next Frame only.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);

        /// <summary>For tests: destroys every object, kept ones too, and forgets pending work, keys, resources and time.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray()) DestroyNow(go);
            objects.Clear();
            pendingDestroys.Clear();
            timedDestroys.Clear();
            touched.Clear();
            nextFrame.Clear();
            pendingScene = null;
            suspended = 0;
            Input.Clear();
            Resources.Clear();
            PlayerPrefs.Forget();
            Time.Clear();
        }

        /// <summary>
        /// Fills the target's unassigned serialized fields as a scene would hold them: engine objects become blank objects
        /// named after the field (a component lives on a new child object with a RectTransform, so UI code finds one, and is
        /// filled in turn, four levels deep at most), arrays and lists become empty, and [Serializable] plain objects are
        /// created and filled in turn.
        /// </summary>
        public static void FillBlanks(object target)
        {
            Suspend();
            try
            {
                Fill(target, (target as Component)?.gameObject ?? target as GameObject, 0);
            }
            finally
            {
                Resume();
            }
        }

        /// <summary>
        /// Stand-in only: makes the object's root a prefab asset, outside the scene: it gets no messages, is neither
        /// found nor hit by rays, outlives scene loads until Reset, and Instantiate makes live copies of it.
        /// </summary>
        public static T AsPrefab<T>(T original) where T : Object
        {
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) return original;
            var root = go.transform.root.gameObject;
            bool was = root.activeInHierarchy;
            root.asset = true;
            ActivationChanged(root, was);
            return original;
        }

        internal static string ActiveScene { get; private set; } = "";

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed);

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void LoadScene(string name) => pendingScene = name;

        private static void LoadNow()
        {
            var name = pendingScene;
            pendingScene = null;
            foreach (var go in LiveObjects().Where(g => g.transform.parent == null && !g.kept && !g.asset).ToArray()) DestroyNow(go);
            ActiveScene = name;
            Action build;
            // A name that was never registered still clears the old scene and becomes the active
            // scene's name before the error is logged. Unity instead logs an error and keeps the
            // current scene.
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            Suspend();
            try
            {
                build();
            }
            finally
            {
                Resume();
            }
            FlushDestroys();
        }

        internal static void Suspend() => suspended++;

        internal static void Resume()
        {
            if (--suspended > 0) return;
            var list = touched.ToArray();
            touched.Clear();
            foreach (var go in list)
            {
                if (go.activeInHierarchy) Activate(go);
            }
        }

        internal static void Touch(GameObject go)
        {
            if (suspended > 0) touched.Add(go);
            else if (go.activeInHierarchy) Activate(go);
        }

        internal static void ComponentAdded(Component component)
        {
            if (component is MonoBehaviour && component.gameObject.activeInHierarchy) Touch(component.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now) Touch(go);
            else if (was && !now) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            var mono = behaviour as MonoBehaviour;
            if (mono == null) return;
            if (mono.enabled && mono.awoken && !mono.enableCalled && mono.gameObject.activeInHierarchy)
            {
                mono.enableCalled = true;
                Send(mono, "OnEnable");
            }
            else if (!mono.enabled && mono.enableCalled)
            {
                mono.enableCalled = false;
                Send(mono, "OnDisable");
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (var mono in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mono.destroyed || !go.activeInHierarchy) continue;
                if (!mono.awoken)
                {
                    mono.awoken = true;
                    Send(mono, "Awake");
                }
                if (mono.enabled && !mono.enableCalled && !mono.destroyed && go.activeInHierarchy)
                {
                    mono.enableCalled = true;
                    Send(mono, "OnEnable");
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var mono in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mono.enableCalled) continue;
                mono.enableCalled = false;
                Send(mono, "OnDisable");
            }
            foreach (var child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (delay > 0f) timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            else if (!pendingDestroys.Contains(obj)) pendingDestroys.Add(obj);
        }

        private static void FlushDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                var list = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var obj in list) DestroyNow(obj);
            }
            objects.RemoveAll(g => g.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform destroys its whole object here. Unity refuses to destroy
                // a Transform component and logs an error instead.
                DestroyNow(t.gameObject);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour mono) Farewell(mono);
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var mono in go.components.OfType<MonoBehaviour>().ToArray()) Farewell(mono);
            foreach (var component in go.components) component.destroyed = true;
            go.destroyed = true;
        }

        private static void Farewell(MonoBehaviour mono)
        {
            if (mono.enableCalled)
            {
                mono.enableCalled = false;
                Send(mono, "OnDisable");
            }
            if (mono.awoken) Send(mono, "OnDestroy");
        }

        private static List<MonoBehaviour> Behaviours() =>
            LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        private static bool Runs(MonoBehaviour behaviour) =>
            !behaviour.destroyed && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        private static void Send(MonoBehaviour target, string message)
        {
            var method = Message(target.GetType(), message);
            if (method == null) return;
            try
            {
                // A Start declared to return IEnumerator only builds its iterator here, so none of
                // its body runs. Unity runs such a Start as a coroutine.
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static MethodInfo Message(Type type, string message)
        {
            var key = new KeyValuePair<Type, string>(type, message);
            MethodInfo method;
            if (messages.TryGetValue(key, out method)) return method;
            for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            }
            messages[key] = method;
            return method;
        }

        private static void Fill(object target, GameObject owner, int depth)
        {
            foreach (var field in Cloner.SerializedFields(target.GetType()))
            {
                var type = field.FieldType;
                var value = field.GetValue(target);
                if (typeof(Object).IsAssignableFrom(type))
                {
                    if ((value as Object) == null && depth < 4) field.SetValue(target, Blank(type, field.Name, owner, depth));
                }
                else if (type.IsArray)
                {
                    if (value == null) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    if (value == null) field.SetValue(target, Activator.CreateInstance(type));
                }
                else if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && depth < 4)
                {
                    if (value == null)
                    {
                        value = Create(type);
                        field.SetValue(target, value);
                    }
                    Fill(value, owner, depth + 1);
                }
            }
        }

        private static object Blank(Type type, string name, GameObject owner, int depth)
        {
            if (type.IsAbstract) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name);
                if (type != typeof(GameObject)) go.AddComponent<RectTransform>();
                if (owner != null) go.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
                var component = go.AddComponent(type);
                Fill(component, go, depth + 1);
                return component;
            }
            var asset = (Object)Create(type);
            asset.name = name;
            if (asset is ScriptableObject) Fill(asset, owner, depth + 1);
            return asset;
        }

        internal static object Create(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float time { get; private set; }

        /// <summary>The frames' time too: the stand-in has no other clock.</summary>
        public static float realtimeSinceStartup => time;

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            time += delta;
        }

        internal static void Clear() => deltaTime = time = 0f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the beginning of the next Engine.Frame, as the engine loads on the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}
