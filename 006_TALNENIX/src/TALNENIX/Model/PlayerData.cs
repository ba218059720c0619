/*
 * Player-level data asset that hands out runtime copies of per-hero stats and of two currency
 * resources. Each accessor returns the asset's existing runtime clone when one exists. Otherwise
 * it asks the related data library to create a clone and seeds it with the asset's serialized data
 * before returning it.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using Welnoria;
using Welnoria.Techtree;
using Dradaria;
using MyBox;
using UnityEngine;
using UnityEngine.Serialization;

namespace TALNENIX.Model
{
    public class PlayerData: DataObject
    {
        public List<HeroStatsData> heroStatsDatas;
        
        public HeroStatsData GetHeroStatsData(HeroType heroType)
        {
            // Without a library no clone can be made, so this returns null before searching the
            // list.
            if (relatedLibraryObject == null)
            {
                D.LogError($"PlayerData.GetHeroStatsData: relatedLibraryObject is null for heroType: {heroType}");
                return null;
            }

            // Takes the first entry with a matching hero type; any later entry of the same type is
            // ignored.
            var targetStatsData = heroStatsDatas.FirstOrDefault(x => { return x.HeroType == heroType; });
            if (targetStatsData == null)
            {
                // A missing tutorial hero is only a warning, while any other missing hero is
                // logged as an error; both cases return null.
                if (heroType == HeroType.TutorialHero)
                {
                    // 튜토리얼 전용 히어로
                    D.Warn($"PlayerData.GetHeroStatsData: No hero stats data found for heroType: {heroType} (튜토리얼 전용 히어로)");
                }
                else
                {
                    D.LogError($"PlayerData.GetHeroStatsData: No hero stats data found for heroType: {heroType}");
                }
                return null;
            }

            // An existing clone is returned as is, without copying the asset's data into it again.
            var clone = targetStatsData.runtimeClone as HeroStatsData;
            if (clone == null)
            {
                clone = relatedLibraryObject.CloneDataObjectToRuntime(targetStatsData) as HeroStatsData;
                if (clone != null)
                {
                    // Copies the asset's serialized values into the fresh clone; if cloning gives
                    // null, the method returns null.
                    clone.SetSerializedData(targetStatsData.GetSerializedData());
                }
            }

            return clone;
        }

        public TechtreeResources unlockPoints;

        public TechtreeResources UnlockPoints
        {
            get
            {
                // Same clone-or-create steps as GetHeroStatsData: reuse the runtime clone, else
                // create one through the library and copy the asset's serialized data into it.
                var clone = unlockPoints.runtimeClone as TechtreeResources;
                if (clone == null)
                {
                    clone = relatedLibraryObject.CloneDataObjectToRuntime(unlockPoints) as TechtreeResources;
                    clone.SetSerializedData(unlockPoints.GetSerializedData());
                }

                return clone;
            }
        }
        
        public TechtreeResources diamond;

        public TechtreeResources Diamond
        {
            get
            {
                // Same clone-or-create steps as UnlockPoints, applied to the diamond resource.
                var clone = diamond.runtimeClone as TechtreeResources;
                if (clone == null)
                {
                    clone = relatedLibraryObject.CloneDataObjectToRuntime(diamond) as TechtreeResources;
                    clone.SetSerializedData(diamond.GetSerializedData());
                }

                return clone;
            }
        }
    }
}
