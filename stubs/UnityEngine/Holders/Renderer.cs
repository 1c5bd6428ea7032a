// Stand-in for the Unity engine: Renderer, MeshRenderer, SpriteRenderer (plain holders; bounds follow the transform).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        // One material slot: material and sharedMaterial read and write the same one.
        public Material material { get; set; }

        public Material sharedMaterial
        {
            get { return material; }
            set { material = value; }
        }

        // A unit box placed, and scaled, by the transform.
        public Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }
}
