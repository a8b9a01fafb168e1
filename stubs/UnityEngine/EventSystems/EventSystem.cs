// A stand-in of the Unity engine's UIBehaviour, EventSystem, BaseEventData and PointerEventData (UnityEngine.EventSystems), keeping state only: which event system is current; the host delivers the pointer events.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>The base of the UI components: a script whose OnEnable and OnDisable subclasses may extend.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour() { }

        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>The input hub of the UI; current is the last one enabled that is still enabled.</summary>
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                enabledSystems.RemoveAll(e => e == null);
                return enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null;
            }
            set
            {
                if (value == null) return;
                enabledSystems.Remove(value);
                enabledSystems.Add(value);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }

        protected override void OnDisable()
        {
            enabledSystems.Remove(this);
            base.OnDisable();
        }
    }

    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        /// <summary>The event system that sent this event.</summary>
        public EventSystem eventSystem => m_EventSystem;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        /// <summary>The pointer's screen position in pixels.</summary>
        public Vector2 position { get; set; }
    }
}
