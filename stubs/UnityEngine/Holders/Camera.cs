// Stand-in for the Unity engine: Camera (a holder for its settings; nothing is drawn).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
    }
}
