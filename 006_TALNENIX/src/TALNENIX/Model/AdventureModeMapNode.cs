/*
 * A map node as the generator produces it: an id, a guid naming its content asset, a position, and
 * links stored as neighbour ids. Outgoing links are serialized, but incoming links and the start
 * and end flags are NonSerialized and must be rebuilt after loading. AdventureModePossibleMapNode
 * is the content asset, and its static lookups go through the StringToObject registry inherited
 * from ScriptableObjectWithId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using Dradaria;
using MyBox;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class AdventureModeMapNode
    {
        /// <summary>
        /// Resolved on every read, so a changed mapNodeGuid takes effect immediately.
        /// </summary>
        public AdventureModePossibleMapNode mapNodeData => AdventureModePossibleMapNode.FindMapNodeByGuid(mapNodeGuid);

        public int id = -1;
        public string mapNodeGuid = "";
        public Vector2 position = new Vector2(0.0f, 0.0f); // 좌표
        public List<int> nextNodes = new List<int>();
        
        [NonSerialized]
        public List<int> prevNodes = new List<int>();   // 들어오는 연결 : 현재 노드의 id
        [NonSerialized]
        public bool isStartingPoint;
        [NonSerialized] 
        public bool isLastPoint;
        
        public AdventureModeMapNode()
        {
            
        }

        /// <summary>
        /// Adding an id already present, or removing one that is absent, does nothing; this keeps
        /// the link lists free of duplicates.
        /// </summary>
        public void AddNextNode(int id)
        {
            if(nextNodes.Contains(id))
                return;
            
            nextNodes.Add(id);
        }
        
        public void RemoveNextNode(int id)
        {
            if(!nextNodes.Contains(id))
                return;
            
            nextNodes.Remove(id);
        }
        
        public void AddPrevNode(int id)
        {
            if(prevNodes.Contains(id))
                return;
            
            prevNodes.Add(id);
        }
        
        public void RemovePrevNode(int id)
        {
            if(!prevNodes.Contains(id))
                return;
            
            prevNodes.Remove(id);
        }

        public bool HasNoConnections()
        {
            return nextNodes.Count == 0 && prevNodes.Count == 0;
        }

        /// <summary>
        /// Hashes by id only; Equals is not overridden, so equality stays by reference.
        /// </summary>
        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
    }
    
    [Serializable]
    public class AdventureModePossibleMapNode : ScriptableObjectWithId
    {
        public Sprite nodeIcon;
        public AdventureModeMapType type;
        public bool isHidden = false;
        public AdventureModeStage modeStage;
        public AdventureModeShopSetting shopSetting;
        
        
        public static AdventureModePossibleMapNode FindMapNodeByGuid(string guid)
        {
            // An empty guid returns null without a lookup or warning. An unregistered guid logs a
            // warning and returns null.
            if (guid == "")
                return null;

            if (StringToObject.TryGetValue(guid, out var asset))
            {
                return asset as AdventureModePossibleMapNode;
            }
            
            D.Warn($"{guid} not registered in game");
            
            return null;
        }

        public static string GetRandomGuid()
        {
            // Only registered entries whose type is Normal are candidates.
            return StringToObject.Where(x => (x.Value as AdventureModePossibleMapNode).type == AdventureModeMapType.Normal).GetRandom().Key;
        }

        [Tooltip("난이도(스테이지) 높을 수록 가중치 부여")]
        public float difficultyBonusWeight = 1;
    }
}
