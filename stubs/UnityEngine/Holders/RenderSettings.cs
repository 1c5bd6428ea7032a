// Stand-in for the Unity engine: RenderSettings (scene fog colour, kept as set).
namespace UnityEngine
{
    public sealed class RenderSettings : Object
    {
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
