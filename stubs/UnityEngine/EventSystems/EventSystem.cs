// Stand-in for Unity's UnityEngine.EventSystems: the current EventSystem (made on first use), pointer event data, raycast results.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        static EventSystem s_Current;

        public static EventSystem current
        {
            get
            {
                // Finds or creates an EventSystem when none is current, whereas Unity's current
                // gives null then.
                if (!s_Current) s_Current = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }

        public GameObject pointerPress { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
