/*
 * Shows an instance enhancement popup: Draw activates the object, stores the data and hands it to
 * the view, and OnClick applies that stored data through InstanceEnhanceManager, then closes the
 * popup.
 */
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using Dradaria;
using UnityEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(InstanceEnhanceView))]
    public class InstanceEnhanceController : MonoBehaviour
    {
        public InstanceEnhanceView View;
        public InstanceEnhanceData EnhanceData;

        public void Draw(InstanceEnhanceData param)
        {
            Draw(param, 1);
        }

        public void Draw(InstanceEnhanceData param, int count)
        {
            Show();
            EnhanceData = param;

            if (View)
            {
                View.Draw(EnhanceData);
            }
        }

        void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnClick()
        {
            D.Log("인스턴스 강화");
            // Applies the data stored by the most recent Draw, so Draw must be called before this
            // click.
            InstanceEnhanceManager.Instance.ApplyInstanceEnhance(EnhanceData);
            PopupManager.ClosePopup(Common.PopupType.InstanceEnhancePopup);
        }
    }
}
