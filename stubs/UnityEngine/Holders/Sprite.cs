// Stand-in for the Unity engine: Sprite (a named placeholder).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
