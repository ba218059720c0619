/*
 * Picks a random artifact in two steps. First, the weighted rarity table chooses a rarity. Then
 * GetLoot looks through every initial ArtifactData in the related library and takes one artifact
 * of that rarity, each with equal chance. Weight computation is delegated to the table and rerun
 * on OnValidate, and the runtime form stores only the table's serialized loot entries.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Loot;
using Welnoria;
using Dradaria;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class ArtifactRarityLoot : LootGeneric<RarityType>
    {
       
    }
    
    [System.Serializable]
    public class ArtifactRarityLootTable : LootTableGeneric<ArtifactRarityLoot, RarityType>
    {
       
    }
    
    public class ArtifactBaseLootTableData : DataObject
    {
        public string TitleKey;
        public ArtifactRarityLootTable lootTable;
        
        /// <summary>
        /// For example, if the table yields one rarity and three library artifacts have it,
        /// Random.Range(0, 3) returns 0, 1 or 2, so each is picked one time in three. Returns null
        /// with a warning when no artifact matches.
        /// </summary>
        public virtual ArtifactData GetLoot()
        {
            var lootData = lootTable.GetLoot();
            
            var lootType = lootData.Loot;

            // N개 중 랜덤하게 아티팩트 선택
            List<DataObject> candidates = relatedLibraryObject.GetAllInitialDataObjectsByType(typeof(ArtifactData));
            List<ArtifactData> matchingArtifacts = new List<ArtifactData>();
            foreach (var dataObj in candidates)
            {
                var artifact = dataObj as ArtifactData;
                if (artifact != null && artifact.Rarity == lootType)
                {
                    matchingArtifacts.Add(artifact);
                }
            }
            
            if (matchingArtifacts.Count == 0)
            {
                D.Warn($"[ArtifactLootTable] No artifacts found for rarity {lootType}");
                return null;
            }
            
            // 같은 레어리티 중 랜덤 추출
            int randIndex = Random.Range(0, matchingArtifacts.Count);
            var pickedArtifact = matchingArtifacts[randIndex];
            
            D.Log($"[ArtifactLootTable] Selected rarity {lootType}, " +
                   $"picked artifact: {pickedArtifact.GetTitleText()} " +
                   $"(from {matchingArtifacts.Count} options)");
        
            return pickedArtifact;
        }

        public virtual void ComputeWeights()
        {
            lootTable.ComputeWeights();
        }
        
        protected void OnValidate()
        {
            ComputeWeights();
        }

        public override SerializableDataObject GetSerializedData()
        {
            return new RuntimeArtifactBaseLootTableData(this);
        }
    }
    
    public class RuntimeArtifactBaseLootTableData : SerializableDataObject
    {
        public List<RuntimeLootDataGeneric<RarityType>> loots;

        public RuntimeArtifactBaseLootTableData(ArtifactBaseLootTableData _value)
        {
            // A missing loot table gives an empty list rather than null.
            loots = _value.lootTable?.GetSerializedData() ?? new List<RuntimeLootDataGeneric<RarityType>>();
        }
    }
}
