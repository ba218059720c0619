/*
 * Data asset for one shop entry: an icon, a localized title and description, and arrays of prices
 * to pay and offers received.
 */
using System;
using Welnoria.Localization;
using MyBox;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class AdventureModeShopItem : ScriptableObject
    {
        /// <summary>
        /// Offer and Price share one record shape: a type plus id, string, int and float slots. The
        /// structs give the slots no meaning; code that reads them decides by type.
        /// </summary>
        [Serializable]
        public struct Offer
        {
            public OfferType type;
            public string id;
            public string stringValue;
            public int integerValue;
            public float floatValue;
        }

        public enum OfferType
        {
            Healing,
            Resource,
            SkillLevelUp,
            Relic,
        }

        [Serializable]
        public struct Price
        {
            public PriceType type;
            public string id;
            public string stringValue;
            public int integerValue;
            public float floatValue;
        }

        public enum PriceType
        {
            Resource,
            Health,
            AddCurse,
            MaxHealth,
        }

        public Sprite icon;
        public Price[] prices;
        public Offer[] offers;
        public UILocalization shopItemTitle;
        public UILocalization shopItemDesc;
    }
}
