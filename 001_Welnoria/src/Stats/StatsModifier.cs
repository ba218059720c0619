/*
 * Data asset for one stat modifier: its amount, its kind, whether it may stack, and its sort
 * order.
 */
using UnityEngine;
using UnityEngine.UIElements;
using Welnoria.Attributes;

namespace Welnoria.Stats
{
    public class StatsModifier : DataObject
    {
        public float value;
        public BasicModifierType type;
        public bool stackable;
        public int order;

        VisualElement _settingsContainer;
    }
}
