using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Utilities
{
    /// <summary>
    /// Helpers for UI objects
    /// </summary>
    public static class UIUtil
    {
        /// <summary>
        /// Adds to the trigger an entry of that type whose callback runs the action
        /// </summary>
        public static void AddEventTrigger(EventTrigger trigger, UnityAction action, EventTriggerType type)
        {
            var entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddListener(data => action());
            trigger.triggers.Add(entry);
        }
    }
}
