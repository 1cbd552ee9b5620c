// Stand-in for Unity's event system: EventTrigger with pointer down and up (engine stand-in; not Unity's source).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Kinds of UI event.
    /// </summary>
    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick
    }

    /// <summary>
    /// Data of a UI event.
    /// </summary>
    public class BaseEventData
    {
    }

    /// <summary>
    /// Data of a pointer event.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
    }

    /// <summary>
    /// The scene's event system.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
    }

    /// <summary>
    /// Calls its entries' callbacks for the events of their type.
    /// </summary>
    public class EventTrigger : MonoBehaviour
    {
        /// <summary>
        /// The callback of an entry.
        /// </summary>
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        /// <summary>
        /// An event type and its callback.
        /// </summary>
        public class Entry
        {
            /// <summary>
            /// The event type.
            /// </summary>
            public EventTriggerType eventID;

            /// <summary>
            /// The callback.
            /// </summary>
            public TriggerEvent callback = new TriggerEvent();
        }

        /// <summary>
        /// The entries.
        /// </summary>
        public List<Entry> triggers = new List<Entry>();

        /// <summary>
        /// A pointer went down on the object.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerDown, eventData);
        }

        /// <summary>
        /// A pointer went up on the object.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerUp, eventData);
        }

        private void Execute(EventTriggerType type, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
            {
                if (entry.eventID == type)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}
