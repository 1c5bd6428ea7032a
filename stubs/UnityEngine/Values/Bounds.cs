// Stand-in for the Unity engine: Bounds, an axis-aligned box value.
namespace UnityEngine
{
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 center { get; }

        public Vector3 extents { get; }

        public Vector3 size => extents * 2f;
    }
}
