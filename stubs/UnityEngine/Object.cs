// Stand-in for the Unity engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour. Not the engine; a plain object model so the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private int _id = ++_nextId;
        private string _name;
        internal bool _destroyed;
        internal bool _dying;

        public string name
        {
            get => this is Component c && c._gameObject is not null ? c._gameObject.name : _name;
            set
            {
                if (this is Component c && c._gameObject is not null)
                    c._gameObject.name = value;
                else
                    _name = value;
            }
        }

        public override string ToString() => $"{name} ({GetType().FullName})";
        public override bool Equals(object other) => other is Object o ? this == o : other is null && _destroyed;
        public override int GetHashCode() => _id;

        /// <summary>Unity null: a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x._destroyed, yNull = y is null || y._destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => exists is not null && !exists._destroyed;

        internal Object CloneShallow()
        {
            var copy = (Object)MemberwiseClone();
            copy._id = ++_nextId;
            copy._name = _name + "(Clone)";
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Serialized.Instantiate(original, null, true);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Serialized.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Serialized.Instantiate(original, parent, worldPositionStays);

        /// <summary>Destroys at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.QueueDestroy(obj, 0f);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is not null)
                go.transform.root.gameObject._dontDestroy = true;
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T), includeInactive), o => (T)o);

        public static Object FindObjectOfType(Type type, bool includeInactive = false)
        {
            Object[] found = FindObjectsOfType(type, includeInactive);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Scene objects only, never prefab assets.</summary>
        public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
        {
            var result = new List<Object>();
            foreach (GameObject go in Engine._scene)
            {
                if (go._destroyed || (!includeInactive && !go.activeInHierarchy))
                    continue;
                if (type.IsInstanceOfType(go))
                    result.Add(go);
                foreach (Component c in go._components)
                    if (type.IsInstanceOfType(c))
                        result.Add(c);
            }
            return result.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awake;
        internal bool _started;
        internal bool _live;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?._transform;

        public bool CompareTag(string tag) => _gameObject.CompareTag(tag);
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (_gameObject is not null)
                    Engine.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        /// <summary>Runs to the first yield at once, then resumes each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (_gameObject._asset || !_gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in _coroutines.ToArray())
                c.Stop();
        }
    }
}
