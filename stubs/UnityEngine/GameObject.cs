// Stand-in for the Unity engine (UnityEngine): GameObject. Not the engine; a plain object model so the game's scripts run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        /// <summary>
        /// Every object here gets a RectTransform, whereas a new GameObject in Unity gets a plain
        /// Transform.
        /// </summary>
        internal readonly RectTransform _transform = new RectTransform();
        internal bool _activeSelf = true;
        internal bool _asset;
        internal bool _dontDestroy;

        public GameObject(string name) : this(name, Engine._assetDepth > 0)
        {
        }

        /// <summary>A prefab asset lives outside the scene: no messages, not found by Find*.</summary>
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            _asset = asset;
            Attach(_transform);
            if (!asset)
                Engine._scene.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (_transform._parent is null || _transform._parent._gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            _activeSelf = value;
            Engine.Refresh(this);
        }

        /// <summary>
        /// A tag missing from the project's tag list just compares unequal here, while Unity
        /// reports an error for it.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        internal void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Creates the component (non-public constructors too), fills placeholders, then Awake/OnEnable if active in the scene.</summary>
        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            Serialized.FillPlaceholders(component);
            Engine.Refresh(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (c is T found)
                    return found;
            return default;
        }

        public Component GetComponent(Type type) => _components.Find(type.IsInstanceOfType);

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (Component c in _components)
                if (c is T found)
                    result.Add(found);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component c in _components)
                if (c is T found)
                    result.Add(found);
            foreach (Transform child in _transform._children)
                child._gameObject.CollectInChildren(result, includeInactive);
        }

        /// <summary>Calls the method by name (private or inherited) on every component, enabled or not.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.SendToAll(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }
}
