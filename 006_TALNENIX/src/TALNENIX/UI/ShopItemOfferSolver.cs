/*
 * Applies a bought item's offers once its prices are settled. SolveOffers groups the offers by
 * type and handles the groups in order of first appearance, awaiting each handler in turn.
 * Resource offers reach their handler as one list, and the other types arrive one offer at a time.
 * Types without a case are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;

namespace TALNENIX.UI
{
    public class ShopItemOfferSolver
    {
        public async UniTask SolveOffers(List<AdventureModeShopItem.Offer> offers)
        {
            // LINQ GroupBy keeps first-appearance order, so with offers Relic, Healing, Relic both
            // Relic offers are handled before the Healing one.
            var offerGroups = offers.GroupBy(x => x.type);
            foreach (var offerGroup in offerGroups)
            {
                switch (offerGroup.Key)
                {
                    case AdventureModeShopItem.OfferType.Healing:
                    {
                        foreach (var offer in offerGroup)
                        {
                            await OnOfferHealing(offer);
                        }
                        break;
                    }

                    case AdventureModeShopItem.OfferType.Resource:
                    {
                        await OnOfferResource(offerGroup.ToList());
                        break;
                    }

                    case AdventureModeShopItem.OfferType.SkillLevelUp:
                    {
                        foreach (var offer in offerGroup)
                        {
                            await OnOfferSkillLevelUp(offer);
                        }
                        break;
                    }

                    case AdventureModeShopItem.OfferType.Relic:
                    {
                        foreach (var offer in offerGroup)
                        {
                            await OnOfferRelic(offer);
                        }
                        break;
                    }
                }
            }
        }
        
        private UniTask OnOfferHealing(AdventureModeShopItem.Offer offer)
        {
            var cache = new AdventureDungeonCache();
            
            return UniTask.CompletedTask;
        }

        private UniTask OnOfferResource(List<AdventureModeShopItem.Offer> offers)
        {
            var cache = new AdventureDungeonCache();
            
            return UniTask.CompletedTask;
        }
        
        private UniTask OnOfferSkillLevelUp(AdventureModeShopItem.Offer offer)
        {
            var cache = new AdventureDungeonCache();
            
            // The list is copied, but its elements are the cache's own skill objects, so the loop
            // changes the cache entries in place.
            var skillDatas = new List<AdventureDungeonHeroSkillData>(cache.HeroState.EquippedSkills);
            foreach (var skillData in skillDatas)
            {
                // Offers store the skill type as its enum name, so matching compares strings.
                // Level is set to the stored value rather than incremented, so an offer of "X"
                // with level 3 puts every equipped X skill at level 3.
                if (skillData.Type.ToString() == offer.stringValue)
                {
                    skillData.Level = offer.integerValue;
                }
            }
            return UniTask.CompletedTask;
        }
        
        private UniTask OnOfferRelic(AdventureModeShopItem.Offer offer)
        {
            var cache = new AdventureDungeonCache();
            
            var relics = new List<AdventureModeRelic>(cache.Relics);
            // A relic of the offered type that is already held ends the handler without any
            // further step.
            foreach (var relic in relics)
            {
                if(relic.type.ToString() == offer.stringValue)
                    return UniTask.CompletedTask;
            }

            var relicType = System.Enum.TryParse(offer.stringValue, out RelicType type);
            
            return UniTask.CompletedTask;
        }
    }
}
