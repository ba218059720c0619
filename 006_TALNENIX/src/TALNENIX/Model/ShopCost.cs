/*
 * Shop price as a currency resource and an integer amount, plus a serializable wrapper that stores
 * the currency by its initialGuid in place of the resource object.
 */
using Welnoria;
using Welnoria.Techtree;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class ShopCost
    {
        public TechtreeResources Currency;
        public int Amount;
    }

    /// <summary>
    /// ShopCost 직렬화를 위한 래퍼 클래스
    /// TechtreeResources는 initialGuid로 대체
    /// </summary>
    public sealed class SerializedShopCost : SerializableDataObject
    {
        /// <summary>
        /// Stays an empty string when the parameterless constructor is used.
        /// </summary>
        public string CurrencyInitialGuid = string.Empty;
        public int Amount;

        public SerializedShopCost()
        {
        }

        public SerializedShopCost(ShopCost data)
        {
            // Reads data.Currency directly, so the cost needs a currency assigned; only its guid
            // is copied, not the resource.
            CurrencyInitialGuid = data.Currency.initialGuid;
            Amount = data.Amount;
        }
    }
}
