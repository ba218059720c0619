/*
 * Component that applies one modifier to a stat value, resolving the stat's runtime data object
 * first so that the live copy changes.
 */
using Welnoria.Attributes;
using UnityEngine;

namespace Welnoria.Stats.Components
{
    public class ModifyValue : MonoBehaviour
    {
        public DataLibrary data;

        public StatsValue modifiableValue;
        public StatsModifier modifier;

        public void Modify()
        {
            (modifiableValue.GetRuntimeDataObject() as StatsValue).AddModifier(modifier);
        }
    }
}
