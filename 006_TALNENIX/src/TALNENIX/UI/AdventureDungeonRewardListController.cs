/*
 * Defines an adventure-dungeon reward controller that adds no members, so it draws and gates
 * clicks exactly as DungeonRewardController does.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using UnityEngine;
using TMPro;
using Welnoria;
using Welnoria.Attributes;
using UnityEngine.ResourceManagement.AsyncOperations;
using MoreMountains.Tools;
using TALNENIX.Manager;
using TALNENIX.UI;
using Cysharp.Threading.Tasks;

namespace TALNENIX.UI {
    public class AdventureDungeonRewardListController : DungeonRewardController
    {
        
    }
}
