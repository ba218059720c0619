/*
 * Moves the player along the adventure map. A clicked node is accepted only if it is a direct
 * successor of the last node in the current map's progress path, and a confirm popup asks first.
 * On confirmation the node id is appended to the path, the map view refreshes attainable nodes and
 * line colors, and after a delay the node is entered. Entering records the node as selected, then
 * either loads the dungeon scene for battle types or opens a popup for other types. The locked
 * flag blocks new selections between confirmation and entry.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using DG.Tweening;
using MoreMountains.Tools;
using System;
using System.Linq;
using Welnoria.Localization;
using Dradaria;

namespace TALNENIX.UI
{
    public class AdventureModePlayerTracker : MMSingleton<AdventureModePlayerTracker>
    {
        /// <summary>
        /// Seconds between confirming a node and entering it, run as a DOTween interval.
        /// </summary>
        public float enterNodeDelay = 1.0f;
        public UILocalization nodeSelectTitle;
        public UILocalization nodeSelectDesc;
        /// <summary>
        /// Set when a move starts and cleared at the end of EnterNode; while it is true, SelectNode
        /// ignores clicks.
        /// </summary>
        public bool locked { get; set; }
        
        public virtual void SelectNode(AdventureModeMapNodeView mapNode)
        {
            if (locked) return;

            // The last entry of progressPath is the node the player stands on, so the path must
            // hold at least one id here.
            int lastNodeID = AdventureModeMapManager.currentMap.progressPath[AdventureModeMapManager.currentMap.progressPath.Count - 1];
            AdventureModeMapNode nodeOnPlayer = AdventureModeMapManager.currentMap.GetNode(lastNodeID);

            // Example: if the player's node lists next ids 4 and 5, clicking node 5 opens the
            // confirm popup, while clicking node 6 does nothing.
            if (nodeOnPlayer != null && nodeOnPlayer.nextNodes.Any(id => id == mapNode.node.id))
            {
                PopupManager.OpenCommonConfirmPopup(TALNENIXLocalizationManager.Instance.GetLocalizedText(nodeSelectTitle.initialGuid), TALNENIXLocalizationManager.Instance.GetLocalizedText(nodeSelectDesc.initialGuid), "", "", () => SendPlayerToNode(mapNode), () => { }, true, false);
            }
        }

        protected virtual void SendPlayerToNode(AdventureModeMapNodeView mapNode)
        {
            locked = true;
            // The path is extended before the view refresh, so attainable nodes and line colors
            // are computed from the new position.
            AdventureModeMapManager.currentMap.progressPath.Add(mapNode.node.id);
            MMSingleton<AdventureModeMapView>.Instance.SetAttainableNodes();
            MMSingleton<AdventureModeMapView>.Instance.SetLineColors();
            DOTween.Sequence().AppendInterval(enterNodeDelay).OnComplete(() => EnterNode(mapNode));
        }

        protected virtual void EnterNode(AdventureModeMapNodeView mapNode)
        {
            D.Log("Entering node: " + mapNode.node.mapNodeData.name + " of type: " + mapNode.node.mapNodeData.type.ToString());
            // Stored on the map manager before dispatch, so it is already set when the scene load
            // or popup is started.
            AdventureModeMapManager.selectedNode = mapNode.node;

            switch (mapNode.node.mapNodeData.type)
            {
                case AdventureModeMapType.Normal:
                case AdventureModeMapType.Elite:
                case AdventureModeMapType.Boss:
                    MMPersistentSingleton<SceneNavigator>.Instance.LoadScene(SceneNavigatorKey.ADVENTURE_MODE_DUNGEON, MoreMountains.Tools.MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
                    break;
                case AdventureModeMapType.Rest:
                    ShowRestPopup(mapNode);
                    break;
                case AdventureModeMapType.Shop:
                    ShowShopPopup(mapNode);
                    break;
                case AdventureModeMapType.Relic:
                    ShowRelicPopup();
                    break;
                case AdventureModeMapType.Curse:
                    ShowCursePopup();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
                case AdventureModeMapType.TakeResource:
                    break;
            }

            // The lock is released as soon as the scene load or popup request has been issued, not
            // when it finishes.
            locked = false;
        }

        protected virtual void ShowRestPopup(AdventureModeMapNodeView mapNode)
        {
            // If the registered popup is missing or of another type, nothing opens; otherwise the
            // popup is given the node before it is shown.
            if (PopupManager.GetPopup(PopupType.AdventureModeRestPopup) is AdventureModeRestPopup restPopup)
            {
                restPopup.Initialize(mapNode.node);
                PopupManager.OpenPopup(PopupType.AdventureModeRestPopup);
            }
        }

        protected virtual void ShowShopPopup(AdventureModeMapNodeView mapNode)
        {
            
        }
        
        protected virtual void ShowRelicPopup()
        {
            PopupManager.OpenPopup(PopupType.AdventureModeRelicPopup);
        }
        
        protected virtual void ShowCursePopup()
        {
            PopupManager.OpenPopup(PopupType.AdventureModeCursePopup);
        }

        protected virtual void ShowShinePopup()
        {
            PopupManager.OpenPopup(PopupType.AdventureModeShinePopup);
        }
    }
}
