/*
 * Settles a list of prices and returns whether the purchase may go ahead. Prices are grouped by
 * type and handled in order of first appearance. The first group that ends with false stops the
 * walk and fails the call, so later groups are never settled. An empty list returns true.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;

namespace TALNENIX.UI
{
    public class ShopItemPriceSolver
    {
        public async UniTask<bool> SolvePrices(List<AdventureModeShopItem.Price> prices)
        {
            var priceGroups = prices.GroupBy(x => x.type);
            // Carries over between groups. A type without a case leaves the value unchanged, so
            // such a group fails the call only when it is the first group.
            var result = false;
            foreach (var priceGroup in priceGroups)
            {
                switch (priceGroup.Key)
                {
                    case AdventureModeShopItem.PriceType.Resource:
                    {
                        result = await OnPayingResource(priceGroup.ToList());
                        break;
                    }

                    case AdventureModeShopItem.PriceType.Health:
                    {
                        // Within a group, the first failing price stops the loop, and the check
                        // after the switch then returns false.
                        foreach (var price in priceGroup)
                        {
                            result = await OnPayingHealth(price);
                            if(!result) 
                                break;
                        }
                        break;
                    }

                    case AdventureModeShopItem.PriceType.AddCurse:
                    {
                        foreach (var price in priceGroup)
                        {
                            result = await OnAddCurse(price);
                            if(!result) 
                                break;
                        }
                        break;
                    }
                    
                    case AdventureModeShopItem.PriceType.MaxHealth:
                    {
                        foreach (var price in priceGroup)
                        {
                            result = await OnPayingMaxHealth(price);
                            if(!result) 
                                break;
                        }
                        break;
                    }
                }

                if (!result)
                {
                    return false;
                }
            }

            return true;
        }
        
        private UniTask<bool> OnPayingResource(List<AdventureModeShopItem.Price> prices)
        {
            return UniTask.FromResult(true);
        }

        private UniTask<bool> OnPayingHealth(AdventureModeShopItem.Price price)
        {
            var cache = new AdventureDungeonCache();
            
            return UniTask.FromResult(true);
        }
        
        private UniTask<bool> OnPayingMaxHealth(AdventureModeShopItem.Price price)
        {
            var cache = new AdventureDungeonCache();
            
            return UniTask.FromResult(true);
        }
        
        private async UniTask<bool> OnAddCurse(AdventureModeShopItem.Price price)
        {
            var cache = new AdventureDungeonCache();
            
            return true;
        }
    }
}
