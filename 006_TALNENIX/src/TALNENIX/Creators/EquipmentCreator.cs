using Welnoria;
using TALNENIX.Model;
using System.Collections.Generic;
using UnityEngine;
using TALNENIX.Common;
using Welnoria.Attributes;
using Welnoria.Techtree;
using Dradaria;

namespace TALNENIX.Creators
{
    /// <summary>
    /// Static helpers that create, mix and shred runtime equipment.
    /// </summary>
    public static class EquipmentCreator
    {
        /// <summary>
        /// Peek the initial data from the loot table without creating a runtime object.
        /// </summary>
        /// <param name="lootTable">The equipment loot table</param>
        /// <returns>The initial equipment data</returns>
        public static EquipmentData PeekInitData(EquipmentBaseLootTableData lootTable)
        {
            // Returns the loot table's own data without cloning, so callers must not modify it.
            return lootTable.GetLoot();
        }

        /// <summary>
        /// Create an equipment from initial data and loot table directly (for transaction rollback purposes).
        /// This ensures we create from original source data, not from potentially corrupted runtime objects.
        /// </summary>
        /// <param name="initData">The initial equipment data to base the new equipment on</param>
        /// <param name="lootTable">The loot table used for rarity determination</param>
        /// <param name="targetLibrary">The library to add the new equipment to</param>
        /// <returns>A new runtime equipment instance based on the initial data</returns>
        public static EquipmentData Create(EquipmentData initData, EquipmentBaseLootTableData lootTable, DataLibrary targetLibrary)
        {
            // Get the rarity from the loot table for proper rarity creation
            var rarity = GetRarityFromLootTable(lootTable);
            // The rarity is rolled from the loot table separately from initData, so it can differ
            // from whatever rarity initData holds.
            return Create(initData, rarity, targetLibrary);
        }

        /// <summary>
        /// Create an equipment from initial data with specified rarity directly (for transaction rollback purposes).
        /// This ensures we create from original source data, not from potentially corrupted runtime objects.
        /// </summary>
        /// <param name="initData">The initial equipment data to base the new equipment on</param>
        /// <param name="rarity">The rarity to set for the new equipment</param>
        /// <param name="targetLibrary">The library to add the new equipment to</param>
        /// <returns>A new runtime equipment instance based on the initial data</returns>
        public static EquipmentData Create(EquipmentData initData, RarityType rarity, DataLibrary targetLibrary)
        {
            return CreateEquipment(initData, rarity, targetLibrary);
        }

        /// <summary>
        /// Create an equipment from a loot table and add it to the target library.
        /// </summary>
        /// <param name="lootTable">The equipment loot table</param>
        /// <param name="targetLibrary">The library to add the new equipment to</param>
        /// <returns>A new runtime equipment instance</returns>
        public static EquipmentData Create(EquipmentBaseLootTableData lootTable, DataLibrary targetLibrary)
        {
            // Directly create the equipment without queuing
            var initData = lootTable.GetLoot();
            // Two separate rolls happen here: one for the item and one for its rarity.
            var rarity = GetRarityFromLootTable(lootTable);
            return CreateEquipment(initData, rarity, targetLibrary);
        }


        /// <summary>
        /// Mix two equipments together with improved rarity and rewards.
        /// Uses a deletion-first transaction approach similar to artifact removal to ensure consistency.
        /// This approach prevents duplication by removing original items first, then creating new ones.
        /// </summary>
        /// <param name="toMix">The equipment to use as the base for mixing</param>
        /// <param name="mixWith">The equipment to mix with the base</param>
        /// <param name="targetLibrary">The library to add the new equipment to</param>
        /// <returns>The newly created mixed equipment</returns>
        public static EquipmentData Mix(EquipmentData toMix, EquipmentData mixWith, DataLibrary targetLibrary)
        {
            // Mix returns null on any failure instead of throwing; callers must check the result.
            D.Log("Starting equipment mix transaction with deletion-first policy...");

            // Backup original data from LootTable for safety before any deletions
            // This is critical - we need to store the source data before we potentially destroy runtime objects
            EquipmentData originalInitData = toMix.relatedLibraryObject.GetInitialDataObjectByGuid(toMix.initialGuid) as EquipmentData;
            if (originalInitData == null)
            {
                D.Warn("No original init data available - mix aborted before removing any items");
                return null;
            }

            // Determine the new rarity (improved by one level)
            RarityType newRarity = toMix.rarity + 1;
            EquipmentData newEquipment = null;

            try
            {
                // Phase 1: Remove original items first (deletion-first transaction pattern)
                // This ensures that if the process fails, we haven't created any duplicate items
                D.Log("Phase 1: Removing original items first (safety policy)...");

                // The list is filled first and removed from the library only afterwards, so an
                // exception during Detach leaves both items still in the library.
                List<DataObject> removedItems = new List<DataObject>();

                try
                {
                    // Remove the first equipment
                    removedItems.Add(toMix);

                    // Artifacts are detached rather than deleted, so they survive the mix.
                    foreach (var artifact in toMix.EquippedArtifacts)
                    {
                        artifact.Detach();
                    }

                    D.Log("Successfully removed first item");

                    // Remove the second equipment
                    removedItems.Add(mixWith);
                    foreach (var artifact in mixWith.EquippedArtifacts)
                    {
                        artifact.Detach();
                    }
                    D.Log("Successfully removed second item");

                    // CRITICAL: Only after successful deletion do we proceed to creation
                    // This prevents any possibility of creating new items if original deletion fails
                    foreach (var item in removedItems)
                    {
                        // Both originals are removed before the new item is created; if creation
                        // then fails, the originals are gone and nothing replaces them.
                        targetLibrary.RemoveDataObjectFromRuntime(item);
                    }

                }
                catch (System.Exception deleteEx)
                {
                    D.Warn($"Critical: Failed to remove original items: {deleteEx.Message}");
                    D.Warn("Transaction aborted - no new items will be created to prevent duplication");

                    // IMPORTANT: If deletion fails, we abort the entire process
                    // This ensures no new equipment is created if original deletion was unsuccessful
                    throw new System.Exception($"Cannot proceed with mix: original item removal failed: {deleteEx.Message}", deleteEx);
                }

                // Phase 2: Now safely create the new equipment since original items are already removed
                D.Log("Phase 2: Original items successfully removed, now creating new equipment...");

                // Create new equipment using our helper method with the backed up init data
                // Note: We use the injected library (targetLibrary) instead of relatedLibraryObject
                // to ensure the new equipment is added to the current library being updated
                if (originalInitData != null)
                {
                    // The new item is built from initial data, so runtime changes on the originals
                    // do not carry over.
                    newEquipment = CreateEquipment(originalInitData, newRarity, targetLibrary);
                }
                else
                {
                    // This should not happen since we backed up the data before deletion
                    // If it does happen, it means something went wrong with the backup process
                    D.Warn("No backed up original data available - equipment creation failed");
                    throw new System.Exception("Cannot create new equipment: no original init data was backed up");
                }

                // Verify equipment was created successfully
                if (newEquipment == null)
                {
                    // This should not happen in our transaction policy, but including for safety
                    throw new System.Exception("Failed to create new equipment after removal - no valid init data available");
                }

                // Trigger mix event for the new equipment
                try
                {
                    EquipmentEvent.Trigger(EquipmentEventTypes.Mix, newEquipment);
                    D.Log("Equipment mix transaction completed successfully - deletion-first policy ensured no duplication");
                    // When the event succeeds, the return happens here; when it throws, the
                    // already created item still comes back through the final return.
                    return newEquipment;
                }
                catch (System.Exception eventEx)
                {
                    D.Warn($"Event trigger failed, but transaction was successful: {eventEx.Message}");
                    // If event triggering fails, we log it but don't revert the transaction
                    // since the core objects (old and new equipment) are already created/removed properly
                }

            }
            catch (System.Exception ex)
            {
                // If any step fails, we log the error information
                // Note: With deletion-first approach, if original item deletion fails,
                // we abort before creating any new items
                D.LogWarning($"Equipment mix transaction failed: {ex.Message}");
            }

            // Holds the created equipment even if the event failed, and null only if removal or
            // creation failed.
            return newEquipment; // Will be null if transaction failed
        }

        /// <summary>
        /// Shreds the specified list of equipment and returns the corresponding rewards.
        /// </summary>
        public static List<(TechtreeResources, int)> Shred(List<EquipmentData> equipments, DataLibrary targetLibrary)
        {
            // One reward per equipment, in input order.
            List<(TechtreeResources, int)> rewards = new();

            foreach (var equipment in equipments)
            {
                var reward = equipment.GetShredReward(equipment.rarity);

                // Shred and destroy all artifacts equipped on the equipment
                foreach (var artifact in equipment.EquippedArtifacts)
                {
                    // Equipped artifacts are destroyed along with the equipment and give no
                    // rewards of their own.
                    targetLibrary.RemoveDataObjectFromRuntime(artifact);
                }

                (reward.Item1.runtimeClone as TechtreeResources).value += reward.Item2;

                rewards.Add(reward);
            }

            // The equipment is removed only after all rewards are granted; events fire after each
            // removal.
            foreach (var equipment in equipments)
            {
                targetLibrary.RemoveDataObjectFromRuntime(equipment);
                EquipmentEvent.Trigger(EquipmentEventTypes.Shred, equipment);
            }

            return rewards;
        }

        public static TALNENIX.Common.RarityType GetRarityFromLootTable(EquipmentBaseLootTableData lootTable)
        {
            // Falls back to Normal when the table has no rarity loot.
            return lootTable.rarityLoot?.GetLoot() ?? TALNENIX.Common.RarityType.Normal;
        }

        /// <summary>
        /// Internal method to create equipment from initial data and rarity.
        /// </summary>
        /// <param name="initData">The initial equipment data</param>
        /// <param name="rarity">The rarity to apply</param>
        /// <param name="targetLibrary">The library to add the equipment to</param>
        /// <returns>A new runtime equipment instance</returns>
        private static EquipmentData CreateEquipment(EquipmentData initData, RarityType rarity, DataLibrary targetLibrary)
        {
            // Directly work with the concrete type
            var newData = targetLibrary.CloneDataObjectToRuntime(initData) as EquipmentData;

            // Set initial guid to maintain references
            newData.initialGuid = initData.initialGuid;

            // Set equipment properties from the loot table
            newData.title = initData.title;
            newData.rarity = rarity;

            // isNew is set false and then true, so a change notification fires even when the clone
            // already carried true.
            newData.isNew = false;
            newData.isNew = true;

            return newData;
        }
    }
}
