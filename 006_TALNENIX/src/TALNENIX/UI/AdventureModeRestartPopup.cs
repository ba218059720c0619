/*
 * Confirm popup for restarting adventure mode that also shows a diamond cost, written as "x" plus
 * the number, so 30 is shown as "x30".
 */
using UnityEngine.UI;

namespace TALNENIX.UI
{
    /// <summary>
    /// 어드벤쳐모드 재시작 확인 팝업 .
    /// </summary>
    public class AdventureModeRestartPopup : CommonConfirmPopup
    {
        public Text diamondPaymentCostText;
        
        
        public void SetDiaPaymentCost(int paymentCost)
        {
            diamondPaymentCostText.text = "x"+paymentCost.ToString();
        }
        
    }
}
