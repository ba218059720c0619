/*
 * Renders one price entry: the currency icon, the amount, and a color that tells whether the cost
 * can be met. The check compares the value of the currency's runtime clone with the amount; for
 * example, holding 150 against a cost of 200 shows notEnoughColor.
 */
using TALNENIX.Model;
using Welnoria.Techtree;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class ShopCostInfo : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text costText;
        [SerializeField] private Color enoughColor = Color.white;
        [SerializeField] private Color notEnoughColor = Color.red;

        public Image Icon => icon;
        public TMP_Text CostText => costText;
        public Color EnoughColor => enoughColor;
        public Color NotEnoughColor => notEnoughColor;

        public void SetUp(ShopCost cost)
        {
            icon.sprite = cost.Currency.icon;
            costText.text = cost.Amount.ToString("N0");
            // Looks up the initial data object by the currency's GUID and takes its runtime clone,
            // whose value is the one compared.
            var techtreeResources = cost.Currency.relatedLibraryObject.GetInitialDataObjectByGuid(cost.Currency.initialGuid).runtimeClone as TechtreeResources;
            // A missing runtime clone counts as not enough; an equal value counts as enough.
            if (techtreeResources != null && techtreeResources.value >= cost.Amount) {
                costText.color = enoughColor;
            } else {
                costText.color = notEnoughColor;
            }
        }
    }
}
