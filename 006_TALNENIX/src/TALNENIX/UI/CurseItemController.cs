/*
 * Drives one curse entry in a list. Initialization copies the curse asset, current node and
 * curse/shine flag from a wrapper, then UpdateView draws either the curse side or the shine side,
 * each with its own localized name, description and icon. ChangeIsCurse flips the side and
 * redraws, and a click opens the shared icon-description popup with the same side's text, icon and
 * icon type. The flag is the one piece of state that decides which set of fields is used.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(CurseItemView))]
    public class CurseItemController : MonoBehaviour
    {
        /// <summary>
        /// Filled from the same GameObject on the first Initialization when left unset;
        /// RequireComponent makes sure such a component exists.
        /// </summary>
        public CurseItemView view;
        public bool isEnabled;

        protected AdventureModeCurse _curseData;
        protected AdventureModeMapNode _currentNode;
        protected bool _isCurse;

        public virtual void Initialization(CurseItemDataWrapper curseData)
        {
            if (!view) view = GetComponent<CurseItemView>();
            _curseData = curseData.curse;
            _currentNode = curseData.currentNode;
            _isCurse = curseData.isCurse;

            UpdateView();
        }

        protected virtual void UpdateView()
        {
            // Nothing is drawn until both the view and a curse asset are present, so a call before
            // Initialization has no effect.
            if (view && _curseData)
            {
                if (_isCurse)
                {
                    var titleText = TALNENIXLocalizationManager.Instance.GetLocalizedText(_curseData.curseName.initialGuid);
                    var descText = TALNENIXLocalizationManager.Instance.GetLocalizedText(_curseData.curseDesc.initialGuid);

                    view.Draw(_curseData.curseIcon, titleText, descText);
                }
                else
                {
                    var titleText1 = TALNENIXLocalizationManager.Instance.GetLocalizedText(_curseData.shineName.initialGuid);
                    var descText1 = TALNENIXLocalizationManager.Instance.GetLocalizedText(_curseData.shineDesc.initialGuid);
                    
                    view.Draw(_curseData.shineIcon, titleText1, descText1);
                }
            }
        }

        /// <summary>
        /// Sets the flag and redraws the view with the chosen side.
        /// </summary>
        public void ChangeIsCurse(bool iscurse)
        {
            _isCurse = iscurse;
            UpdateView();
        }

        public virtual void OnClick()
        {
            // Uses the same flag as the drawn row, so the popup matches what the row shows; if the
            // popup is missing or of another type, the click does nothing.
            if (_isCurse)
            {
                if (PopupManager.GetPopup(PopupType.AdventureModeClickIconPopup) is AdventureModeClickIconPopup popup)
                {
                    var titleText = TALNENIXLocalizationManager.Instance.GetLocalizedText(_curseData.curseName.initialGuid);
                    var descText = TALNENIXLocalizationManager.Instance.GetLocalizedText(_curseData.curseDesc.initialGuid);
                    
                    popup.ShowIconDescPopup(titleText, descText, _curseData.curseIcon, IconType.Curse);
                }
            }
            else
            {
                if (PopupManager.GetPopup(PopupType.AdventureModeClickIconPopup) is AdventureModeClickIconPopup popup)
                {
                    var titleText = TALNENIXLocalizationManager.Instance.GetLocalizedText(_curseData.shineName.initialGuid);
                    var descText = TALNENIXLocalizationManager.Instance.GetLocalizedText(_curseData.shineDesc.initialGuid);
                    
                    popup.ShowIconDescPopup(titleText, descText, _curseData.shineIcon, IconType.Shine);
                }
            }
        }
    }

    /// <summary>
    /// Carries one row's inputs; isCurse both picks the side that is drawn and, in
    /// CurseItemListView, the container the row is placed under.
    /// </summary>
    public class CurseItemDataWrapper
    {
        public AdventureModeCurse curse;
        public AdventureModeMapNode currentNode;
        public bool isCurse;
    }
}
