// Stand-in for Unity's rendering types: cameras, renderers, sprites and materials hold their settings; nothing is drawn.
// Settings Unity serializes carry [SerializeField] (on the backing field), so Instantiate copies them.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        MiddleLeft,
        MiddleRight
    }

    public class Camera : Behaviour
    {
        /// <summary>The first camera in the scene; a "Main Camera" object is made when the scene has none.</summary>
        public static Camera main => FindObjectOfType<Camera>() ?? new GameObject("Main Camera").AddComponent<Camera>();

        [field: SerializeField] public float aspect { get; set; } = 16f / 9f;
    }

    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;

        [field: SerializeField] public int sortingOrder { get; set; }

        /// <summary>A one-unit square scaled by the transform, centred on it (there is no mesh or sprite art).</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.localScale;
                return new Bounds(transform.position, new Vector3(scale.x, scale.y, 0f));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        internal Material()
        {
        }
    }

    public class Light : Behaviour
    {
        [field: SerializeField] public float intensity { get; set; } = 1f;

        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
    }
}
