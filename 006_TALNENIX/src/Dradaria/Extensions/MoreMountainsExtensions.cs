/*
 * Lets code holding a plain Health or DialogueBox query state that only the health wrapper
 * provides, and reach the dialogue canvas.
 */
using Dradaria.Extensions.Wrappers;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace Dradaria.Extensions
{
    public static class MoreMountainsExtensions
    {
        public static bool IsDamageOverTime(this Health health, DamageType damageType)
        {
            // A Health that is not an MMHealthWrapper reports false for both checks.
            return health is MMHealthWrapper wrapper && wrapper.IsDamageOverTimeRunning(damageType);
        }

        public static bool CanReceiveHealThisFrame(this Health health)
        {
            return health is MMHealthWrapper wrapper && wrapper.CanReceiveHealThisFrame();
        }

        public static Canvas GetUICanvas(this DialogueBox dialogueBox)
        {
            return dialogueBox.TextPanelCanvasGroup.gameObject.GetComponent<Canvas>();
        }
    }
}
