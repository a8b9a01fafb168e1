// A stand-in of the Unity engine's UIBehaviour, EventSystem, BaseEventData and PointerEventData (UnityEngine.EventSystems), keeping state only; the host delivers the pointer events.
namespace UnityEngine.EventSystems
{
    /// <summary>The base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour() { }
    }

    /// <summary>The input hub of the UI.</summary>
    public class EventSystem : UIBehaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        /// <summary>The pointer's screen position in pixels.</summary>
        public Vector2 position { get; set; }
    }
}
