/*
 * Draws shop items at random by weight from a configured list. SetUp copies the configured entries
 * into a runtime list, and GetItems and DisableOfferType work only on that copy, so SetUp has to
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MyBox;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class AdventureModeShopSetting : ScriptableObject
    {
        [Serializable]
        public struct WeightedShopItem
        {
            public AdventureModeShopItem item;
            public int weight;
            public bool isEnable;
        }

        public WeightedShopItem[] weightedItems;
        private List<WeightedShopItem> runtimeWeightedItems;

        public void SetUp()
        {
            runtimeWeightedItems = new List<WeightedShopItem>(weightedItems);
        }

        public List<AdventureModeShopItem> GetItems(int num, bool noDuplicated = true)
        {
            var items = new List<AdventureModeShopItem>();
            
            for (int idx = 0; idx < num; idx++)
            {
                // Each draw picks an int in [0, total enabled weight) and subtracts enabled
                // weights in order until the value goes negative. Example: with weights 3, 1, 2
                // and a roll of 3, the value is 0 after the first weight and -1 after the second,
                // so the second item is taken. With a total of 0 nothing is added, so fewer than
                // num items can come back.
                var totalWeight = runtimeWeightedItems.Where(x => x.isEnable).Sum(x => x.weight);
                var randomWeight = UnityEngine.Random.Range(0, totalWeight);

                for (var i = 0; i < runtimeWeightedItems.Count(); i++)
                {
                    if (runtimeWeightedItems[i].isEnable)
                    {
                        randomWeight -= runtimeWeightedItems[i].weight;
                        if (randomWeight < 0)
                        {
                            items.Add(runtimeWeightedItems[i].item);
                            if (noDuplicated)
                            {
                                // Entries are structs, so the indexer returns a copy; the copy is
                                // changed and then written back.
                                var newValue = runtimeWeightedItems[i];
                                newValue.isEnable = false;
                                runtimeWeightedItems[i] = newValue;
                            }
                            
                            break;
                        }
                    }
                }
            }
            
            // The reset restores every configured entry, undoing both this call's draws and any
            // DisableOfferType changes.
            if (noDuplicated)
                runtimeWeightedItems = new List<WeightedShopItem>(weightedItems);

            return items;
        }

        public void DisableOfferType(AdventureModeShopItem.OfferType type)
        {
            for (var i = 0; i < runtimeWeightedItems.Count; i++)
            {
                var item = runtimeWeightedItems[i].item;
                if(item)
                {
                    if(item.offers.Count(x => x.type == type) > 0)
                    {
                        var newValue = runtimeWeightedItems[i];
                        newValue.isEnable = false;
                        runtimeWeightedItems[i] = newValue;
                    }
                }
            }
        }
    }
}
