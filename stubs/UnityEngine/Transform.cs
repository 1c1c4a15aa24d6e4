// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform. Not the engine; a plain hierarchy (world = parent world + local, no rotation or scale math) so the game's scripts run.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Vector3 _localEuler;
        private Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent is null ? this : _parent.root;

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Vector3 position
        {
            // World position is the parent's world position plus the local one here; Unity also
            // applies the parent's rotation and scale.
            get => _parent is null ? _localPosition : _parent.position + _localPosition;
            set => _localPosition = _parent is null ? value : value - _parent.position;
        }

        public Vector3 localScale { get => _localScale; set => _localScale = value; }
        public Vector3 eulerAngles
        {
            get => _parent is null ? _localEuler : _parent.eulerAngles + _localEuler;
            set => _localEuler = _parent is null ? value : value - _parent.eulerAngles;
        }

        public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }

        /// <summary>
        /// Adds to the local angles, where Unity composes the turn as a rotation about the
        /// transform's own axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => _localEuler += eulers;
        public void Translate(Vector3 translation) => _localPosition += translation;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent) || (parent is not null && parent.IsChildOf(this)))
                return;
            Vector3 world = position, worldEuler = eulerAngles;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                eulerAngles = worldEuler;
            }
            Engine.Refresh(_gameObject);
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t is not null; t = t._parent)
                if (ReferenceEquals(t, parent))
                    return true;
            return false;
        }

        public Transform GetChild(int index) => _children[index];

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        internal virtual void CopyFrom(Transform source)
        {
            _localPosition = source._localPosition;
            _localEuler = source._localEuler;
            _localScale = source._localScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Unity's Axis also has Vertical; this stub defines only Horizontal.
        /// </summary>
        public enum Axis
        {
            Horizontal = 0,
        }

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>
        /// Sets sizeDelta to the size directly; Unity subtracts the parent's anchored span, so the
        /// two agree only when the anchors meet.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 s = sizeDelta;
            if (axis == Axis.Horizontal)
                s.x = size;
            else
                s.y = size;
            sizeDelta = s;
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            if (source is RectTransform r)
            {
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
                sizeDelta = r.sizeDelta;
            }
        }
    }
}
