// Stand-in for the Unity engine: Mesh (a named placeholder) and MeshFilter (holds one).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }
}
