// A stand-in of the Unity engine's EventTrigger and EventTriggerType (UnityEngine.EventSystems), keeping state only: entries of event type and callback; the host delivers the pointer press.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown = 2,
        PointerClick = 4
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        /// <summary>A press on this object: the callbacks of every PointerDown entry, in order.</summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerDown, eventData);
        }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            if (triggers == null) return;
            foreach (Entry entry in triggers.ToArray())
                if (entry != null && entry.eventID == id && entry.callback != null) entry.callback.Invoke(eventData);
        }
    }
}
