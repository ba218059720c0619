/*
 * Asset that prices level-up stat rerolls and spends that price from one resource. The cost grows
 * linearly with the attempt count up to a cap. HasEnoughDiamondsForReroll and ConsumeCost both
 * resolve the runtime clone of the configured resource through the data library before they
 * compare or subtract.
 */
using Welnoria;
using Welnoria.Attributes;
using Welnoria.Techtree;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class RerollLevelupStatPriceConfig : ScriptableObject
    {
        [SerializeField] private DataLibrary dataLibrary;
        [SerializeField] private TechtreeResources resource;
        public int rerollBaseCost = 1000;
        public int rerollCostIncrement = 500;
        public int rerollMaxCost = 3000;
        
        public int GetCurrentRerollCost(int rerollAttemptCount)
        {
            // With the defaults, attempts 0, 1, 2 and 3 cost 1000, 1500, 2000 and 2500, and from
            // attempt 4 on the cost stays at 3000 (1000 + 4 × 500 = 3000).
            return Mathf.Min(rerollMaxCost, rerollBaseCost + rerollAttemptCount * rerollCostIncrement);
        }
        
        public void ConsumeCost(int cost)
        {
            var runtimeResource = GetRuntimeResource();
            // Does nothing when the resource cannot be resolved or the balance is below cost, so
            // the value never drops below zero here, and the caller gets no result either way.
            if (runtimeResource != null && runtimeResource.value >= cost)
            {
                runtimeResource.value -= cost;
            }
        }

        public bool HasEnoughDiamondsForReroll(int cost)
        {
            var runtimeResource = GetRuntimeResource();
            return runtimeResource != null && runtimeResource.value >= cost;
        }

        private TechtreeResources GetRuntimeResource()
        {
            // Looks up the library's initial object by the asset's initialGuid and returns its
            // runtime clone, or null when the guid is unknown.
            var initialResource = dataLibrary.GetInitialDataObjectByGuid(resource.initialGuid) as TechtreeResources;
            if (initialResource == null)
            {
                return null;
            }
            
            return initialResource.runtimeClone as TechtreeResources;
        }
    }
}
