/*
 * Fills one shop entry from a ShopItemData: icon, title, description, rarity background, a row of
 * cost entries, and an overlay when the item cannot be bought. Cost entries are pooled in
 * CostInfoList. A hidden template is cloned under costInfoRoot only when more entries are needed
 * than already exist, and surplus entries stay inactive. Passing null data only disables the
 * button and leaves the previous visuals in place.
 */
using System;
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Model;
using Welnoria.Attributes;
using MyBox;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class ShopItemInfo : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Image rarityBG;
        /// <summary>
        /// Indexed by rarity: 0 for None and Normal, 1 for Magic, 2 for Rare and 3 for Legendary.
        /// </summary>
        [SerializeField] private List<Sprite> rarityBGList;
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;

        [SerializeField] private GameObject costInfoRoot;
        [SerializeField] private ShopCostInfo costInfoTemplate;
        
        [SerializeField] private Button button;
        [SerializeField] private GameObject unableCoverOverlay;
        
        /// <summary>
        /// Pool of created cost entries, reused across SetUp calls; it only ever grows.
        /// </summary>
        public List<ShopCostInfo> CostInfoList = new List<ShopCostInfo>();
        
        protected ShopItemData data;
        
        public Image Icon => icon;
        public Image RarityBG => rarityBG;
        public TMP_Text NameText => nameText;
        public TMP_Text DescText => descText;
        public GameObject CostInfoRoot => costInfoRoot;
        public Button Button => button;
        public GameObject UnableCoverOverlay => unableCoverOverlay;
        public ShopItemData Data => data;
        private void Awake()
        {
            if (costInfoTemplate != null) {
                // Hides the template so it never shows as a cost entry itself; each clone is
                // activated individually.
                costInfoTemplate.gameObject.SetActive(false);
            }
        }
        
        public virtual void SetUp(ShopItemData data)
        {
            this.data = data;
            
            if (data != null && data != null)
            {
                if (icon != null)
                {
                    icon.sprite = data.icon;
                }
                if (nameText != null)
                {
                    // A null or empty text falls back to "???" as a visible placeholder.
                    if (!string.IsNullOrEmpty(data.Title)) {
                        nameText.text = data.Title;
                    } else {
                        nameText.text = "???";
                    }
                }

                if (descText != null) {
                    if (!string.IsNullOrEmpty(data.Desc)) {
                        descText.text = data.Desc;
                    } else {
                        descText.text = "???";
                    }
                }

                // Each item has a single cost, wrapped in a list so that it goes through the
                // pooled path.
                SetUpCostInfo(new List<ShopCost>() { data.Cost });

                // Without an offer, the rarity background keeps the sprite it had before.
                if (data.Offer != null) {
                    UpdateRarityAsset(data.Offer.Rarity);
                }
                if (button) {
                    button.interactable = true;
                }
                
                // An unpurchasable item gets the overlay, while the button stays interactable.
                if (data.IsPurchaseAble()) {
                    if (unableCoverOverlay) {
                        unableCoverOverlay.SetActive(false);
                    }
                } else {
                    if (unableCoverOverlay) {
                        unableCoverOverlay.SetActive(true);
                    }
                }
            } else {
                if (button) {
                    button.interactable = false;
                }
            }

        }

        private void SetUpCostInfo(IEnumerable<ShopCost> costs)
        {
            if (costInfoTemplate == null)
                return;
            
            if (costInfoRoot == null)
                return;

            // Hides every pooled entry first so that entries beyond the new cost count stay
            // hidden; for example, three pooled entries and one cost leave entries 1 and 2
            // inactive.
            for (int i = 0; i < CostInfoList.Count; i++) {
                CostInfoList[i].gameObject.SetActive(false);
            }
            
            int index = 0;
            foreach (var cost in costs) {
                ShopCostInfo created;
                if (index < CostInfoList.Count) {
                    created = CostInfoList[index];
                } else {
                    // The clone copies the template's inactive state, which is why it is activated
                    // right after.
                    created = Instantiate(costInfoTemplate, costInfoRoot.transform);
                    CostInfoList.Add(created);
                }
                created.gameObject.SetActive(true);

                created.SetUp(cost);
                index++;
            }
        }

        private void UpdateRarityAsset(RarityType rarity)
        {
            switch (rarity) {
                case RarityType.None:
                case RarityType.Normal:
                    // Each case checks the list length, so a short list leaves the sprite
                    // unchanged instead of throwing; rarities outside these cases also leave it
                    // unchanged.
                    if (rarityBG && rarityBGList.Count > 0) {
                        rarityBG.sprite = rarityBGList[0];
                    }
                    break;
                case RarityType.Magic:
                    if (rarityBG && rarityBGList.Count > 1) {
                        rarityBG.sprite = rarityBGList[1];
                    }
                    break;
                case RarityType.Rare:
                    if (rarityBG && rarityBGList.Count > 2) {
                        rarityBG.sprite = rarityBGList[2];
                    }
                    break;
                case RarityType.Legendary:
                    if (rarityBG && rarityBGList.Count > 3) {
                        rarityBG.sprite = rarityBGList[3];
                    }
                    break;
            }
        }
    }
}
