using Welnoria;
using Welnoria.Techtree;
using TALNENIX.Common;
using Dradaria.Extensions;
using UnityEngine.Serialization;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class RerollSkillPriceConfig : UnityEngine.ScriptableObject
    {
        [UnityEngine.SerializeField]
        private DataLibrary dataLibrary;
        [UnityEngine.SerializeField]
        private TechtreeResources resource;

        /// <summary>
        /// 재화가 충분하면 비용만큼 다이아 소모
        /// </summary>
        public void ConsumeCost(int cost)
        {
            // 다이아가 충분한지 확인
            var runtimeResource = GetRuntimeResource();
            // Deducts nothing when the resource is missing or the balance is too small, and gives
            // the caller no sign of it. Check HasEnoughDiamondsForReroll first if that matters.
            if (runtimeResource != null && runtimeResource.value >= cost)
            {
                // 다이아 차감
                runtimeResource.value -= cost;
            }
        }

        /// <summary>
        /// 리롤에 필요한 다이아가 충분한지 확인
        /// </summary>
        /// <returns>재화가 충분하면 true, 부족하면 false</returns>
        public bool HasEnoughDiamondsForReroll(int cost)
        {
            var runtimeResource = GetRuntimeResource();
            return runtimeResource != null && runtimeResource.value >= cost;
        }

        /// <summary>
        /// dataLibrary에서 해당 TechtreeResources의 runtime 버전을 가져오고, runtimeClone으로 캐스팅 후 반환
        /// </summary>
        /// <returns>runtime 리소스, 찾지 못하면 null</returns>
        private TechtreeResources GetRuntimeResource()
        {
            // Looks up the library entry by the resource's initialGuid and then uses its
            // runtimeClone, so spending changes the runtime copy and not the asset.
            var runtimeResource = dataLibrary.GetInitialDataObjectByGuid(resource.initialGuid, null) as TechtreeResources;
            if (runtimeResource == null)
            {
                return null;
            }
            
            return runtimeResource.runtimeClone as TechtreeResources;
        }
    }
}
