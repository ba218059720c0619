/*
 * Builds one purchasable shop entry from an AdventureModeShopItem. Initialization turns the
 * configured offers and prices into concrete ones, rolling random picks for skill level-ups,
 * relics and curses, and then has the view draw the item. A click locks every sibling item through
 * the list controller and lets ShopItemPriceSolver settle _prices. On success it hides this entry,
 * passes _offers to ShopItemOfferSolver, copies tech-tree resources from the dungeon cache into
 * runtime data and raises AdventureModeUpdateEvent; on failure it shakes the entry. _offers and
 * _prices are rebuilt by each Initialization and read again by OnClick, so Initialization must run
 * before any click.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using Welnoria;
using Welnoria.Techtree;
using DG.Tweening;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MyBox;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(ShopItemView))]
    public class ShopItemController : MonoBehaviour
    {
        /// <summary>
        /// Assigned by ShopItemListView.DrawShopItem before Initialization; OnClick uses it to lock
        /// and unlock every item in the list around a purchase.
        /// </summary>
        public ShopItemListController rootController;
        public DataLibrary dataLibrary;
        public ShopItemView view;

        /// <summary>
        /// Both players are optional: Awake and OnClick skip them when they are unassigned.
        /// </summary>
        public MMF_Player OnBuyFeedback;
        public MMF_Player OnBuyFailFeedback;

        protected ShopItemOfferSolver _offerSolver;
        protected ShopItemPriceSolver _priceSolver;

        protected AdventureModeShopItem _currentItem;
        protected List<AdventureModeShopItem.Offer> _offers;
        protected List<AdventureModeShopItem.Price> _prices;

        /// <summary>
        /// Filled only when a Relic offer rolls a relic, and shown by OnClickIcon.
        /// </summary>
        private string popupTitleText;
        private string popupDescText;

        /// <summary>
        /// Gates OnClick. It turns true at the end of Initialization and is switched off for every
        /// item while any purchase is in progress.
        /// </summary>
        protected bool _isEnabled;

        private void Awake()
        {
            // The feedback players are initialized once here, before OnClick can play them.
            OnBuyFeedback?.Initialization();
            OnBuyFailFeedback?.Initialization();
        }

        public void SetEnable(bool enable)
        {
            _isEnabled = enable;
        }

        public virtual void Initialization(AdventureModeShopItem shopItemData)
        {
            _offerSolver = new ShopItemOfferSolver();
            _priceSolver = new ShopItemPriceSolver();

            // Set before offer generation because the SkillLevelUp and Relic branches overwrite
            // _currentItem.icon, and view.Draw on the next lines then shows the rolled icon.
            _currentItem = shopItemData;

            // Offers are generated before prices. The view below still draws the configured prices
            // array, not the generated _prices list.
            ProcessShopItemData(shopItemData);
            view.Draw(_currentItem);

            _isEnabled = true;
        }

        private void ProcessShopItemData(AdventureModeShopItem shopItemData)
        {
            GenerateOffers(shopItemData.offers);
            GeneratePrices(shopItemData.prices);
        }

        private void GenerateOffers(AdventureModeShopItem.Offer[] offers)
        {
            // Each configured offer is copied into a fresh Offer that carries only the fields its
            // type uses. A type without a case here is dropped.
            _offers = new List<AdventureModeShopItem.Offer>();
            foreach (var offer in offers)
            {
                switch (offer.type)
                {
                    case AdventureModeShopItem.OfferType.Healing:
                    {
                        _offers.Add(new AdventureModeShopItem.Offer()
                        {
                            type = offer.type,
                            floatValue = offer.floatValue
                        });
                        break;
                    }

                    // The id is the same fixed constant that Resource prices use, whatever id the
                    // configured offer holds.
                    case AdventureModeShopItem.OfferType.Resource:
                    {
                        _offers.Add(new AdventureModeShopItem.Offer()
                        {
                            type = offer.type,
                            id = "44dd0c63-ed13-4553-bb17-6d32d60e7f2f",
                            integerValue = offer.integerValue
                        });
                        break;
                    }

                    case AdventureModeShopItem.OfferType.SkillLevelUp:
                    {
                        // The candidates are the equipped skills that are not the default skill
                        // for their type and level, and whose level is below 3. Example: equipped
                        // skills at levels 1 and 3 plus a default skill leave only the level-1
                        // skill, so the offer stores integerValue 2.
                        var cache = new AdventureDungeonCache();
                        var availableSkillList = cache.HeroState.EquippedSkills
                            .Where(x => !SkillManager.Instance.IsDefaultSkillType(x.Type, x.Level))
                            .Where(x => x.Level < 3)
                            .ToList();
                        
                        // With no candidate, no offer is added for this entry.
                        if(availableSkillList.Count <= 0)
                            break;
                        var selectedSkill = availableSkillList.GetRandom();
                        
                        // The icon is looked up at the skill's current level, not at the offered
                        // Level+1. The icon stays unchanged when the lookup fails.
                        if(SkillManager.Instance.TryFindSkillSoByTypeAndLevel(selectedSkill.Type, selectedSkill.Level, out var newSkillSo))
                            _currentItem.icon = newSkillSo.icon;
                        _offers.Add(new AdventureModeShopItem.Offer()
                        {
                            type = offer.type,
                            stringValue = selectedSkill.Type.ToString(),
                            integerValue = selectedSkill.Level+1
                        });
                        break;
                    }

                    case AdventureModeShopItem.OfferType.Relic:
                    {
                        // GetRandomRelic excludes relics already in _offers, so several Relic
                        // entries in one item roll different relics.
                        var selectedRelic = GetRandomRelic();
                        if (selectedRelic)
                        {
                            popupTitleText = TALNENIXLocalizationManager.Instance.GetLocalizedText(selectedRelic.title.initialGuid);
                            popupDescText = TALNENIXLocalizationManager.Instance.GetLocalizedText(selectedRelic.desc.initialGuid);
                            _currentItem.icon = selectedRelic.icon;
                            
                            _offers.Add(new AdventureModeShopItem.Offer()
                            {
                                type = offer.type,
                                stringValue = selectedRelic.type.ToString()
                            });
                        }
                        else
                        {
                            _offers.Add(new AdventureModeShopItem.Offer()
                            {
                                type = offer.type,
                                floatValue = offer.floatValue
                            });
                        }
                        
                        break;
                    }
                }
            }
        }

        private void GeneratePrices(AdventureModeShopItem.Price[] prices)
        {
            // Built like _offers, one fresh Price per configured price. GetRandomCurse can also
            // append to this list while it is being filled.
            _prices = new List<AdventureModeShopItem.Price>();
            foreach (var price in prices)
            {
                switch (price.type)
                {
                    case AdventureModeShopItem.PriceType.Resource:
                    {
                        _prices.Add(new AdventureModeShopItem.Price()
                        {
                            type = price.type,
                            id = "44dd0c63-ed13-4553-bb17-6d32d60e7f2f",
                            integerValue = price.integerValue
                        });
                        break;
                    }

                    case AdventureModeShopItem.PriceType.Health:
                    {
                        _prices.Add(new AdventureModeShopItem.Price()
                        {
                            type = price.type,
                            floatValue = price.floatValue
                        });
                        break;
                    }

                    case AdventureModeShopItem.PriceType.AddCurse:
                    {
                        // When no curse is available, no AddCurse price is added, so this part of
                        // the cost disappears.
                        var selectedCurse = GetRandomCurse();
                        if (selectedCurse)
                        {
                            _prices.Add(new AdventureModeShopItem.Price()
                            {
                                type = price.type,
                                stringValue = selectedCurse.type.ToString()
                            });
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Starts from every relic, removes the types already held in the dungeon cache and those
        /// already offered by this item, and picks one at random. Returns null when nothing
        /// remains.
        /// </summary>
        private AdventureModeRelic GetRandomRelic()
        {
            var allRelics = AdventureModeRelic.GetAllRelic();
            
            var cache = new AdventureDungeonCache();
            var allEquippedRelic = cache.Relics.Select(x => x.type).ToList();
            allRelics.RemoveAll(x => allEquippedRelic.Contains(x.type));
            allRelics.RemoveAll(x => _offers.Any(offer => offer.type == AdventureModeShopItem.OfferType.Relic && offer.stringValue == x.type.ToString()));
            if (allRelics.Any())
            {
                return allRelics.GetRandom();
            }
            return null;
        }

        /// <summary>
        /// Reads the cache from local storage, removes curses already held and picks one at random,
        /// or returns null. Picking CurseOfFamine also appends a MaxHealth price of 0.5 to _prices,
        /// so this may only run while GeneratePrices is filling that list. The MaxHealth price then
        /// comes before the AddCurse price, and that order decides the group order in SolvePrices.
        /// </summary>
        private AdventureModeCurse GetRandomCurse()
        {
            var cache = TALNENIXSaveLoadManager.Instance.LocalStorage.Get(LocalSaveKey.ADVENTURE_DUNGEON_CACHE, new AdventureDungeonCache());
            var allCurses = AdventureModeCurse.GetAllCurses();
            var allCursedCurse = cache.Curses.Select(x => x.type);
            allCurses.RemoveAll(x => allCursedCurse.Contains(x.type));
            if (!allCurses.Any())
                return null;
            var selectedCurse = allCurses.GetRandom();

            if (selectedCurse.type == CurseType.CurseOfFamine)
            {
                _prices.Add(new AdventureModeShopItem.Price()
                {
                    type = AdventureModeShopItem.PriceType.MaxHealth,
                    floatValue = 0.5f
                });
            }
            return selectedCurse;
        }

        /// <summary>
        /// Copies tech-tree resource values from the dungeon cache into the runtime Welnoria
        /// objects, keyed by initial GUID; keys with no matching TechtreeResources object are
        /// skipped.
        /// </summary>
        private void ApplyServerResult()
        {
            var cache = new AdventureDungeonCache();
            foreach (var techTreeResource in cache.TechTreeResource)
            {
                var data = dataLibrary.GetRuntimeDataObjectByInitialGuid(techTreeResource.Key) as TechtreeResources;
                if (data)
                {
                    data.value = techTreeResource.Value;
                }
            }
        }

        public void OnClickIcon()
        {
            // Only the first configured offer decides. The popup opens for Relic offers only and
            // uses the texts captured in GenerateOffers.
            var offerType = _currentItem.offers.FirstOrDefault().type;
            
            if(offerType != AdventureModeShopItem.OfferType.Relic)
                return;
            
            var popup = PopupManager.GetPopup(PopupType.AdventureModeClickIconPopup) as AdventureModeClickIconPopup;
            popup.ShowIconDescPopup(popupTitleText, popupDescText, _currentItem.icon, IconType.Relic);
        }

        /// <summary>
        /// Runs as async void, so exceptions are not returned to the caller.
        /// </summary>
        public async void OnClick()
        {
            if(!_isEnabled)
                return;
            
            // Locking every item before the first await stops a second purchase from starting
            // while prices or offers are still being resolved.
            rootController.SetEnableAllItems(false);
            var enough = await _priceSolver.SolvePrices(_prices);
            if (enough)
            {
                OnBuyFeedback?.PlayFeedbacks();
                // The entry is hidden before the offers are applied. The method keeps running
                // because the awaited UniTask is not tied to this GameObject.
                gameObject.SetActive(false);
                await _offerSolver.SolveOffers(_offers);
                
                // Tech-tree values are copied before the event fires, so listeners such as
                // SkillItemListController redraw from the updated data.
                ApplyServerResult();
                AdventureModeUpdateEvent.Trigger();
            }
            else
            {
                OnBuyFail();
            }
            // Runs on both branches. The bought entry gets its flag back too, but it stays
            // inactive and cannot be clicked.
            rootController.SetEnableAllItems(true);
        }
        
        private void OnBuyFail()
        {
            // Completing any running tween first keeps repeated failures from stacking punches and
            // drifting the entry away from its resting position.
            transform.DOComplete(false);
            // Punches 10 units along x for 1 second, with vibrato 10 and elasticity 1.
            transform.DOPunchPosition(new Vector3(10, 0, 0), 1, 10, 1);
        }
    }
}
