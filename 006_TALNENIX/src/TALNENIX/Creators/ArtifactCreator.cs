using Welnoria;
using TALNENIX.Model;
using System.Collections.Generic;
using UnityEngine;
using Welnoria.Attributes;
using Welnoria.Techtree;
using static UnityEngine.EventSystems.EventTrigger;
using ObservableCollections;
using R3;
using Dradaria;

namespace TALNENIX.Creators
{
    /// <summary>
    /// Static helpers that clone artifacts into a runtime library and shred them for resources.
    /// </summary>
    public static class ArtifactCreator
    {
        /// <summary>
        /// Peek the initial data from the loot table without creating a runtime object.
        /// </summary>
        /// <param name="lootTable">The artifact loot table</param>
        /// <returns>The initial artifact data</returns>
        public static ArtifactData PeekInitData(ArtifactBaseLootTableData lootTable)
        {
            // Returns the loot table's own data object without cloning, so callers must not modify
            // it.
            return lootTable.GetLoot();
        }

        /// <summary>
        /// Create an artifact from initial data directly (for transaction rollback purposes).
        /// This ensures we create from original source data, not from potentially corrupted runtime objects.
        /// </summary>
        /// <param name="initData">The initial artifact data to base the new artifact on</param>
        /// <param name="targetLibrary">The library to add the new artifact to</param>
        /// <returns>A new runtime artifact instance based on the initial data</returns>
        public static ArtifactData Create(ArtifactData initData, DataLibrary targetLibrary)
        {
            return CreateArtifact(initData, targetLibrary);
        }

        /// <summary>
        /// Create an artifact from a loot table and add it to the target library.
        /// </summary>
        /// <param name="lootTable">The artifact loot table</param>
        /// <param name="targetLibrary">The library to add the new artifact to</param>
        /// <returns>A new runtime artifact instance</returns>
        public static ArtifactData Create(ArtifactBaseLootTableData lootTable, DataLibrary targetLibrary)
        {
            return CreateArtifact(lootTable.GetLoot(), targetLibrary);
        }

        /// <summary>
        /// Internal method to create an artifact from initial data.
        /// </summary>
        /// <param name="initData">The initial artifact data</param>
        /// <param name="targetLibrary">The library to add the artifact to</param>
        /// <returns>A new runtime artifact instance</returns>
        private static ArtifactData CreateArtifact(ArtifactData initData, DataLibrary targetLibrary)
        {
            // The cast gives null if the clone is not an ArtifactData, and the next line would
            // then throw.
            var newData = targetLibrary.CloneDataObjectToRuntime(initData) as ArtifactData;

            // The clone keeps the source's initial guid, so the runtime copy can later be traced
            // back to its initial data.
            newData.initialGuid = initData.initialGuid;
            newData.title = initData.title;
            // isNew is set false and then true, so a change notification fires even when the clone
            // already carried true.
            newData.isNew = false;
            newData.isNew = true;

            return newData;
        }

        /// <summary>
        /// Shreds the specified list of artifacts and returns the corresponding rewards.
        /// </summary>
        public static List<(TechtreeResources, int)> Shred(List<ArtifactData> artifacts, DataLibrary targetLibrary)
        {
            // Returns one reward per artifact, in input order; an empty list gives no rewards and
            // no events.
            List<(TechtreeResources, int)> rewards = new();

            foreach (var artifact in artifacts)
            {
                var reward = artifact.GetShredReward(artifact.rarity);
                rewards.Add(reward);

                (reward.Item1.runtimeClone as TechtreeResources).value += reward.Item2;
            }

            // Removal runs in a second loop, after every reward has been granted.
            foreach (var artifact in artifacts)
            {
                targetLibrary.RemoveDataObjectFromRuntime(artifact);
                // The event fires after the artifact is removed from the runtime library.
                ArtifactEvent.Trigger(ArtifactEventTypes.Shred, artifact);
            }

            return rewards;
        }
    }
}
