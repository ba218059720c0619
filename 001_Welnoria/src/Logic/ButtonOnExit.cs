/*
 * Graph node that moves on to its next node, index 0, when the pointer leaves a scene button,
 * rather than when the node executes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welnoria.Logic
{
    public class ButtonOnExit : NodeData
    {
        public SceneComponent button;

        EventTrigger eventTrigger;

        /// <summary>
        /// Reuses the button's EventTrigger or adds one. The trigger must be set before
        /// AddEventTrigger, which appends to its list, and each call adds another PointerExit
        /// entry.
        /// </summary>
        public override void InitNode()
        {
            Button _button = button.GetReference<Button>(this);
            eventTrigger = _button.gameObject.GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                eventTrigger = _button.gameObject.AddComponent<EventTrigger>();
            }
            AddEventTrigger(OnPointerExit, EventTriggerType.PointerExit);
        }

        void OnPointerExit()
        {
            ExecuteNextNode(index: 0);
        }

        /// <summary>
        /// Does nothing, so flow continues only from the pointer callback.
        /// </summary>
        public override void ExecuteNode()
        {

        }

        private void AddEventTrigger(UnityEngine.Events.UnityAction action, EventTriggerType triggerType)
        {
            EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
            trigger.AddListener((eventData) => { action(); });

            EventTrigger.Entry entry = new EventTrigger.Entry() { callback = trigger, eventID = triggerType };
            eventTrigger.triggers.Add(entry);
        }
    }
}
