// Stand-in for the Unity engine: UnityEngine.EventSystems (the pointer-down handler, its event data, the event system).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    // Host.Click plays the event system's part; current stays null unless a scene adds one.
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
    }
}
