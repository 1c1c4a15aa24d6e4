// Stand-in for Unity's 2D physics: bodies move by their velocity each fixed step; no collision solving: the host delivers
// collisions and triggers, and a body it reports touching a collider stands on it (rays down hit it) until it moves up.
// Settings Unity serializes carry [SerializeField] (on the backing field), so Instantiate copies them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> Standing = new List<Rigidbody2D>();

        internal Collider2D ground;
        internal float groundY;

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
        /// One physics step moves the body by its velocity. There is no gravity: the game's code sets the velocity,
        /// and the host delivers landings and hits. A standing body leaves its ground when it moves up, and does not
        /// sink below it before that.
        /// </summary>
        private void FixedUpdate()
        {
            if (!simulated || isKinematic)
            {
                return;
            }
            transform.position += (Vector3)(velocity * Time.deltaTime);
            if (ground != null && velocity.y > 0f)
            {
                ground = null;
                Standing.Remove(this);
            }
            else if (ground != null && transform.position.y < groundY)
            {
                transform.position = new Vector3(transform.position.x, groundY, transform.position.z);
            }
        }

        /// <summary>The host reported a contact: the body stands on that collider at the height it has now.</summary>
        private void OnCollisionEnter2D(Collision2D collision)
        {
            ground = collision.gameObject.GetComponent<Collider2D>();
            groundY = transform.position.y;
            if (!Standing.Contains(this))
            {
                Standing.Add(this);
            }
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

    /// <summary>A ray result; it converts to false when the ray hit nothing.</summary>
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>A ray down hits the ground of the standing body nearest to it along x when that ground lies within the ray.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Rigidbody2D.Standing.RemoveAll(body => body == null);
            Rigidbody2D nearest = Rigidbody2D.Standing.OrderBy(body => System.Math.Abs(body.transform.position.x - origin.x)).FirstOrDefault();
            bool hit = nearest != null && direction.y < 0f && origin.y >= nearest.groundY && origin.y - distance <= nearest.groundY;
            return new RaycastHit2D(hit ? nearest.ground : null);
        }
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
