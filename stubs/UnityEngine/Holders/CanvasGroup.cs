// Stand-in for the Unity engine: CanvasGroup (alpha and input flags; Host.Click honours interactable).
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;
    }
}
