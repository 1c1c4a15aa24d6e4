// Stand-in for the Unity engine (UnityEngine): the frame loop the host drives, messages by reflection, Time and Input. Not the engine; plain behaviour so the game's scripts run.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine stand-in: it drives frames, focus and input.</summary>
    public static class Engine
    {
        /// <summary>Placeholder children holding a component of these types (or subclasses) start inactive.</summary>
        public static readonly HashSet<Type> InactivePlaceholderTypes = new HashSet<Type>();

        internal static readonly List<GameObject> _scene = new List<GameObject>();
        internal static int _assetDepth;
        private static readonly List<Component> _live = new List<Component>();
        private static readonly List<Action> _posted = new List<Action>();
        private static readonly List<(Object obj, float due)> _destroyQueue = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> _methods = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>Runs the action at the start of the next frame.</summary>
        public static void Post(Action action)
        {
            lock (_posted)
                _posted.Add(action);
        }

        /// <summary>One frame: posted actions, Start, FixedUpdate, Update, coroutines, LateUpdate, destroys.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            Action[] posted;
            lock (_posted)
            {
                posted = _posted.ToArray();
                _posted.Clear();
            }
            foreach (Action action in posted)
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            foreach (Component c in _live.ToArray())
            {
                if (c._live && !c._started)
                {
                    c._started = true;
                    // A Start that returns IEnumerator is not run as a coroutine here: the call
                    // only creates its enumerator, so none of its body runs. Unity starts such a
                    // Start as a coroutine.
                    Send(c, "Start", null, false);
                }
            }
            // FixedUpdate runs exactly once per frame here, with no fixed timestep, while Unity
            // runs it zero or more times a frame to keep a fixed step. A frame with timeScale 0
            // runs none, as in Unity.
            if (Time.deltaTime > 0f)
                SendToLive("FixedUpdate");
            SendToLive("Update");
            Coroutine.Tick();
            SendToLive("LateUpdate");
            for (int i = 0; i < _destroyQueue.Count;)
            {
                (Object obj, float due) = _destroyQueue[i];
                if (due > Time.time + 1e-5f)
                {
                    i++;
                    continue;
                }
                _destroyQueue.RemoveAt(i);
                DestroyNow(obj);
            }
            Input.EndFrame();
        }

        /// <summary>Steps until that much unscaled time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / deltaTime - 1e-4));
            for (int i = 0; i < frames; i++)
                Step(deltaTime);
        }

        /// <summary>Destroys every object (DontDestroyOnLoad ones too) and clears posts, input, time and loaded assets.</summary>
        public static void Reset()
        {
            // Destroy messages may make new objects (a singleton used while a scene is released): they go too.
            while (_scene.Find(go => go._transform._parent is null && !go._dying) is GameObject root)
                DestroyNow(root);
            _scene.Clear();
            _live.Clear();
            lock (_posted)
                _posted.Clear();
            _destroyQueue.Clear();
            Coroutine.Clear();
            Input.Reset();
            Time.Reset();
            Resources.Reset();
        }

        /// <summary>Sends OnApplicationFocus(hasFocus) and OnApplicationPause(!hasFocus) to active MonoBehaviours.</summary>
        public static void SetFocus(bool hasFocus)
        {
            foreach (Component c in _live.ToArray())
            {
                if (c is MonoBehaviour && c._live)
                {
                    Send(c, "OnApplicationFocus", hasFocus, true);
                    Send(c, "OnApplicationPause", !hasFocus, true);
                }
            }
        }

        /// <summary>Next frame: Input.GetMouseButtonDown(0) is true.</summary>
        public static void Tap() => Input._pendingTap = true;

        /// <summary>Next frame: Input.GetKeyDown(key) is true (KeyCode.Escape is the Android back key).</summary>
        public static void PressKey(KeyCode key) => Input._pendingKeys.Add(key);

        private static void SendToLive(string message)
        {
            foreach (Component c in _live.ToArray())
                if (c._live && c._started)
                    Send(c, message, null, false);
        }

        internal static bool SendToAll(GameObject go, string message, object value)
        {
            bool received = false;
            foreach (Component c in go._components.ToArray())
                received |= Send(c, message, value, value is not null);
            return received;
        }

        /// <summary>Calls the most derived method of that name (any access); exceptions are logged, as Unity does.</summary>
        internal static bool Send(Component c, string message, object value, bool hasValue)
        {
            MethodInfo method = FindMethod(c.GetType(), message, hasValue);
            if (method is null)
                return false;
            try
            {
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string name, bool hasValue)
        {
            if (_methods.TryGetValue((type, name, hasValue), out MethodInfo found))
                return found;
            for (Type t = type; t is not null && found is null; t = t.BaseType)
            {
                MethodInfo withoutValue = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    int count = m.GetParameters().Length;
                    if (count == 0)
                        withoutValue = m;
                    else if (count == 1 && hasValue)
                        found = m;
                }
                found ??= withoutValue;
            }
            _methods[(type, name, hasValue)] = found;
            return found;
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
                Refresh(c);
            foreach (Transform child in go._transform._children.ToArray())
                Refresh(child._gameObject);
        }

        /// <summary>Brings a component's messages up to date: Awake on first activation, then OnEnable or OnDisable.</summary>
        internal static void Refresh(Component c)
        {
            GameObject go = c._gameObject;
            if (c._destroyed)
                return;
            if (!c._awake && IsActive(go))
            {
                c._awake = true;
                Send(c, "Awake", null, false);
            }
            bool active = IsActive(go);
            bool live = active && !c._dying && (c is not Behaviour b || b._enabled);
            if (live && !c._live)
            {
                c._live = true;
                _live.Add(c);
                Send(c, "OnEnable", null, false);
            }
            else if (!live && c._live)
            {
                c._live = false;
                _live.Remove(c);
                Send(c, "OnDisable", null, false);
            }
            if (!active && c is MonoBehaviour mb)
                mb.StopAllCoroutines();
        }

        private static bool IsActive(GameObject go) => !go._asset && !go._dying && !go._destroyed && go.activeInHierarchy;

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj is not null)
                _destroyQueue.Add((obj, Time.time + delay));
        }

        /// <summary>OnDisable, then OnDestroy on awoken components, then the objects count as null.</summary>
        internal static void DestroyNow(Object obj)
        {
            // Destroying a Transform is silently ignored here, while Unity refuses it and logs an
            // error.
            if (obj is null || obj._destroyed || obj._dying || obj is Transform)
                return;
            obj._dying = true;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                    g._dying = true;
                Refresh(go);
                foreach (GameObject g in tree)
                    foreach (Component c in g._components.ToArray())
                        if (c._awake)
                            Send(c, "OnDestroy", null, false);
                go._transform._parent?._children.Remove(go._transform);
                go._transform._parent = null;
                foreach (GameObject g in tree)
                {
                    _scene.Remove(g);
                    g._destroyed = true;
                    foreach (Component c in g._components)
                        c._destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                Refresh(c);
                if (c._awake)
                    Send(c, "OnDestroy", null, false);
                (c as MonoBehaviour)?.StopAllCoroutines();
                c._gameObject._components.Remove(c);
                c._destroyed = true;
            }
            else
                obj._destroyed = true;
        }

        private static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go._transform._children)
                Collect(child._gameObject, tree);
        }

        /// <summary>Destroys every scene object that is not under DontDestroyOnLoad.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in _scene.ToArray())
                if (go._transform._parent is null && !go._dontDestroy)
                    DestroyNow(go);
        }

        /// <summary>Moves a tree built outside the scene into it (no messages yet).</summary>
        internal static void AddToScene(GameObject go)
        {
            go._asset = false;
            _scene.Add(go);
            foreach (Transform child in go._transform._children)
                AddToScene(child._gameObject);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // deltaTime is not capped: a long step here advances time by its full scaled length,
            // while Unity clamps deltaTime to Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    /// <summary>Input for one frame, as set by Engine.Tap and Engine.PressKey.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();
        internal static bool _pendingTap;
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static bool _tap;

        public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);
        /// <summary>
        /// Only button 0 can ever read as pressed in this stub, while Unity reports the other mouse
        /// buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _tap;

        internal static void BeginFrame()
        {
            _keys.UnionWith(_pendingKeys);
            _pendingKeys.Clear();
            _tap = _pendingTap;
            _pendingTap = false;
        }

        internal static void EndFrame()
        {
            _keys.Clear();
            _tap = false;
        }

        internal static void Reset()
        {
            EndFrame();
            _pendingKeys.Clear();
            _pendingTap = false;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }
}
