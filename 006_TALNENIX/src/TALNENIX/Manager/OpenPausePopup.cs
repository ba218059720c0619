/*
 * OnPauseButton, which a UI button can call, opens the pause popup through PopupManager and passes
 * no data.
 */
using TALNENIX.Common;
using TALNENIX.UI;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using Dradaria;
using Dradaria.Extensions;
using TALNENIX.Model;
using Welnoria;
using PopupManager = TALNENIX.Manager.PopupManager;

namespace TALNENIX.Manager
{
    public class OpenPausePopup : MonoBehaviour
    {
        public void OnPauseButton()
        {
            PopupManager.OpenPopup(PopupType.PausePopup, null);
        }
    }
}
