// Stand-in for Unity's 2D physics: bodies move by their velocity each fixed step; no collision solving, rays hit nothing, and the host delivers collisions and triggers.
// Settings Unity serializes carry [SerializeField] (on the backing field), so Instantiate copies them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        [field: SerializeField] public float gravityScale { get; set; } = 1f;

        [field: SerializeField] public bool isKinematic { get; set; }

        [field: SerializeField] public bool simulated { get; set; } = true;

        /// <summary>Mass is 1: a force changes velocity by force * step time, an impulse by the impulse.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }

        /// <summary>
        /// One physics step moves the body by its velocity. There is no gravity and no ground here: the game's
        /// code sets the velocity, and the host delivers landings and hits.
        /// </summary>
        private void FixedUpdate()
        {
            if (!simulated || isKinematic)
            {
                return;
            }
            transform.position += (Vector3)(velocity * Time.deltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        [field: SerializeField] public Vector2 offset { get; set; }

        [field: SerializeField] public bool isTrigger { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
    }

    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 point)
        {
            this.point = point;
        }

        public Vector2 point { get; }
    }

    /// <summary>A contact the host reports, sent as OnCollisionEnter2D/Exit2D to the GameObject that was touched.</summary>
    public class Collision2D
    {
        public Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint2D(point) };
        }

        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;

        public ContactPoint2D[] contacts { get; }
    }

    /// <summary>A ray result; rays hit nothing here, so it converts to false.</summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default;
    }

    public struct LayerMask
    {
        private static readonly List<string> _layers = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null
        };

        /// <summary>Built-in layers keep Unity's numbers; any other name gets the next user layer (8 on) when first asked.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer = _layers.IndexOf(layerName);
            if (layer < 0)
            {
                _layers.Add(layerName);
                layer = _layers.Count - 1;
            }
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
