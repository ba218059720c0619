/*
 * Drives one relic entry. Either Initialization stores the relic asset, and in the two-argument
 * form also the current node, then draws its localized title, description and icon on the view. A
 * click opens the shared icon-description popup with the same text and icon, tagged as a relic.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(RelicItemView))]
    public class RelicItemController : MonoBehaviour
    {
        public RelicItemView view;
        public bool isEnabled;

        protected AdventureModeRelic _relicData;
        protected AdventureModeMapNode _currentNode;

        public virtual void Initialization(AdventureModeRelic relicData, AdventureModeMapNode currentNode)
        {
            // Resolves the view from the same GameObject when unset; RequireComponent makes sure
            // one is there.
            if (!view) view = GetComponent<RelicItemView>();
            _relicData = relicData;
            _currentNode = currentNode;

            UpdateView();
        }

        /// <summary>
        /// Leaves _currentNode unchanged, so a node assigned by an earlier call stays in place.
        /// </summary>
        public virtual void Initialization(AdventureModeRelic relicData)
        {
            if (!view) view = GetComponent<RelicItemView>();
            _relicData = relicData;

            UpdateView();
        }

        protected virtual void UpdateView()
        {
            // Skipped until both the view and a relic asset exist, so an early call draws nothing.
            if (view && _relicData)
            {
                var titleText = TALNENIXLocalizationManager.Instance.GetLocalizedText(_relicData.title.initialGuid);
                var descText = TALNENIXLocalizationManager.Instance.GetLocalizedText(_relicData.desc.initialGuid);
                
                view.Draw(_relicData.icon, titleText, descText);
            }
        }

        public virtual void OnClick()
        {
            if (PopupManager.GetPopup(PopupType.AdventureModeClickIconPopup) is AdventureModeClickIconPopup popup)
            {
                var titleText = TALNENIXLocalizationManager.Instance.GetLocalizedText(_relicData.title.initialGuid);
                var descText = TALNENIXLocalizationManager.Instance.GetLocalizedText(_relicData.desc.initialGuid);
                
                popup.ShowIconDescPopup(titleText, descText, _relicData.icon, IconType.Relic);
            }
        }
    }
}
