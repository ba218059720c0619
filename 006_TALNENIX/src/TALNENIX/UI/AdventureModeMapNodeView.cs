using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    /// <summary>
    /// One node on the adventure map. It takes its sprites and state colours from the map view;
    /// a click asks the player tracker to move there.
    /// </summary>
    public class AdventureModeMapNodeView : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Image background;

        public AdventureModeMapNode node;

        public void Draw(AdventureModeMapNode node)
        {
            this.node = node;
            var mapView = MMSingleton<AdventureModeMapView>.Instance;
            if (node.isStartingPoint)
            {
                icon.sprite = mapView.startingPointNodeSprite;
                if (background != null)
                {
                    background.sprite = mapView.startingPointNodeBackground;
                }
                return;
            }

            var nodeData = node.mapNodeData;
            icon.sprite = nodeData.isHidden ? mapView.hiddenSprite : nodeData.nodeIcon;
        }

        public void SetState(NodeStates state)
        {
            var mapView = MMSingleton<AdventureModeMapView>.Instance;
            icon.color = state == NodeStates.Locked ? mapView.lockedColor : mapView.visitedColor;
        }

        /// <summary>
        /// Button handler (scene).
        /// </summary>
        public void OnClick()
        {
            MMSingleton<AdventureModePlayerTracker>.Instance.SelectNode(this);
        }
    }
}
