/*
 * Keeps one shared adventure map and prepares it for play: it gives every node a map-node guid and
 * saves or restores node positions in local storage. The map lives in the static currentMap, so
 * every caller sees the same map and lastPlayedNode reads from it. GetMapNodeDataAsync fills guids
 * in three passes: the first node's successors from the Start table, the last node from the End
 * table, then every node still empty from the Normal table. Positions are written as a JSON list
 * in the order of map.nodes, and LoadMapNodePositions reads them back in that order, or
 * regenerates and saves them when they cannot be applied.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using Cysharp.Threading.Tasks;
using MoreMountains.Tools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Dradaria;
using MyBox;
using DG.Tweening;
using Unity.Mathematics;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class AdventureModeMapManager : MMSingleton<AdventureModeMapManager>
    {
        public AdventureModeMapConfig mapConfig;
        public Welnoria.DataLibrary dataLibrary;
        public AchievementData dungeonClearCounter;
        /// <summary>
        /// Static, so every user of the manager shares one map; only this class and its subclasses
        /// can replace it.
        /// </summary>
        public static AdventureModeMap currentMap { get; protected set; }
        public static AdventureModeMapNode selectedNode;

        public static AdventureModeMapNode lastPlayedNode
        {
            get
            {
                if(currentMap == null) return null;
                // progressPath must hold at least one id, because LINQ Last throws on an empty
                // sequence; StartAdventure makes sure of this by adding the first node.
                return currentMap.GetNode(currentMap.progressPath.Last());
            }
        }

        public AdventureModeMapManagerSetting setting;
        public bool isLoading { get; protected set; }

        public CurseItemListController curseItemListController;

        public void UpdateCurseToShine()
        {
            curseItemListController?.UpdateCurseToShine();
        }

        protected override void InitializeSingleton()
        {
            base.InitializeSingleton();
        }

        protected async void GenerateNewMapForDebug()
        {
            // Order matters here: fill the guids, stop before saving or showing if any table
            // request returns null, then save the positions and show the map.
            currentMap = mapConfig.GenerateAdventureModeMap();

            if (!await GetMapNodeDataAsync(currentMap))
            {
                return;
            }

            SaveMapNodePositionsInLocal(currentMap);
            MMSingleton<AdventureModeMapView>.Instance.ShowMap(currentMap);
        }

        public virtual async UniTask ShowMap()
        {
        }

        public virtual async UniTask<AdventureModeMap> GenerateNewMapForStart()
        {
            return null;
        }

        protected virtual async UniTask<bool> StartAdventure(AdventureModeMap map)
        {
            // Adds the first node's id to the path, so lastPlayedNode resolves to the first node
            // until more ids follow.
            map.progressPath.Add(map.GetFirstNode().id);
            return true;
        }

        /// <summary>
        /// 如果Local存在，則用保存的地圖位置讀取
        /// 如果都不存在則隨機生成一個地圖存Local
        /// </summary>
        /// <param name="map"></param>
        protected virtual void LoadMapNodePositions(AdventureModeMap map)
        {
            if (MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Has(LocalSaveKey.ADVENTURE_MODE_MAP_NODE_POSITIONS))
            {
                var data = JsonConvert.DeserializeObject<List<Vector2>>(MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage
                .Get(LocalSaveKey.ADVENTURE_MODE_MAP_NODE_POSITIONS, string.Empty));

                // A saved list is used only when it deserializes and ApplyPositions accepts it;
                // otherwise fresh positions are generated below and overwrite the stored entry.
                if(data != null && map.ApplyPositions(data))
                {
                    return;
                }
            }

            mapConfig.RecreatePositions(map.nodes);
            SaveMapNodePositionsInLocal(map);
        }

        protected virtual void SaveMapNodePositionsInLocal(AdventureModeMap map)
        {
            // Positions are stored only by their order in map.nodes, so a restore lines them up by
            // index. Ignore tells Json.NET to skip a property that loops back to an object it is
            // already writing, instead of throwing.
            var json = JsonConvert.SerializeObject(map.nodes.Select(x => x.position).ToList(), new JsonSerializerSettings()
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            });

            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.ADVENTURE_MODE_MAP_NODE_POSITIONS, json);
        }

        protected async UniTask<bool> GetMapNodeDataAsync(AdventureModeMap map)
        {
            if (map == null) return false;

            // Counts only the successors that have no guid yet. Example: nextNodes [3,4,5], node 3
            // already set → count 2.
            int startNodeNum = map.GetFirstNode().nextNodes.FindAll(x => string.IsNullOrEmpty(map.GetNode(x).mapNodeGuid)).Count;

            if (startNodeNum > 0)
            {
                var data = await GetNodeData(startNodeNum, AdventureModeMapTableType.Start);

                if (data == null)
                {
                    return false;
                }

                if (data != null)
                {
                    // Walks the first startNodeNum successors by position, not only the empty
                    // ones. In the example, i=0 hits node 3 (set, skipped) and i=1 gives node 4
                    // data[1]; node 5 stays empty here and gets a Normal guid in the last pass.
                    for (int i = 0; i < startNodeNum; i++)
                    {
                        var id = map.GetFirstNode().nextNodes[i];

                        if (string.IsNullOrEmpty(map.GetNode(id).mapNodeGuid))
                        {
                            map.GetNode(id).mapNodeGuid = data[i];
                        }
                    }
                }
            }

            // There is always exactly one end node, and its guid is overwritten even if it already
            // had one.
            int endNodeNum = 1;

            if (endNodeNum > 0)
            {
                var data = await GetNodeData(endNodeNum, AdventureModeMapTableType.End);
                if (data == null)
                {
                    return false;
                }

                if (data != null)
                {
                    map.GetLastNode().mapNodeGuid = data[0];
                }
            }

            // Collects every node still without a guid after the start and end passes, including
            // the first node if its own guid is empty.
            var needGuidNodes = map.nodes.FindAll(x => string.IsNullOrEmpty(x.mapNodeGuid)).Select(x => x.id).ToList();
            var normalNodeNum = needGuidNodes.Count;

            if (normalNodeNum > 0)
            {
                var data = await GetNodeData(normalNodeNum, AdventureModeMapTableType.Normal);

                if (data == null)
                {
                    return false;
                }

                if (data != null)
                {
                    for (int i = 0; i < normalNodeNum; i++)
                    {
                        var index = needGuidNodes[i];
                        // data[i] goes to the i-th collected id, so the order of the returned list
                        // decides which node gets which guid.
                        map.GetNode(index).mapNodeGuid = data[i];
                    }
                }
            }

            // Reached only when every batch that was requested came back non-null; an earlier
            // false return keeps any guids already assigned.
            return true;
        }

        protected async UniTask<List<string>> GetNodeData(int num, AdventureModeMapTableType type)
        {
            return new List<string>();
        }
    }
}
