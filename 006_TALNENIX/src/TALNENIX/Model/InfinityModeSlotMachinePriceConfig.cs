/*
 * Asset holding a reroll price in one techtree resource, checking and deducting that price on the
 * resource's runtime clone found through a data library.
 */
using Welnoria;
using Welnoria.Techtree;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class InfinityModeSlotMachinePriceConfig : ScriptableObject
    {
        [SerializeField] private DataLibrary dataLibrary;
        [SerializeField] private TechtreeResources resource;
        [SerializeField] private int cost;

        public void ConsumeCost()
        {
            // Resolves the configured resource by its initial guid so the runtime clone is used,
            // not the referenced asset; an unknown guid does nothing.
            if (dataLibrary.GetInitialDataObjectByGuid(resource.initialGuid) is not TechtreeResources resources)
            {
                return;
            }

            // Deducts only when the balance covers the cost; e.g. 50 with cost 30 leaves 20, while
            // 20 stays 20 with no signal to the caller.
            if (resources.runtimeClone is TechtreeResources techtreeResources && techtreeResources.value >= cost)
            {
                techtreeResources.value -= cost;
            }
        }

        public bool HasEnoughDiamondsForReroll()
        {
            if (dataLibrary.GetInitialDataObjectByGuid(resource.initialGuid) is not TechtreeResources resources)
            {
                return false;
            }

            if (resources.runtimeClone is TechtreeResources techtreeResources)
            {
                return techtreeResources.value >= cost;
            }

            return false;
        }

        public int GetCost()
        {
            return cost;
        }
    }
}
