/*
 * Switches the event shop page between three tabs by index. Indices 0, 1 and 2 pick the localized
 * title of the diamond, chest and material shop, and the entry of toggleGameObjects at that index
 * is left as the only active one. The last chosen tab is stored and reapplied each time the page
 * is enabled, starting with tab 1.
 */
using System.Collections.Generic;
using TALNENIX.Manager;
using Welnoria.Localization;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class AdventureModeEventShopPage : BasePage
    {
        public override Common.PageType Type => Common.PageType.AdventureModeEventShopPage;

        public UILocalization diamondTabTitle;
        public UILocalization chestTabTitle;
        public UILocalization materialTabTitle;
        
        public List<GameObject> toggleGameObjects;
        public List<Toggle> toggles;

        public Text shopTitle;

        /// <summary>
        /// Tab restored on enable. The initial 1 opens the chest shop the first time.
        /// </summary>
        private int _currentTab = 1;
        
        /// <summary>
        /// toggleGameObjects must be ordered to match the indices. An index outside 0 to 2 leaves
        /// the title unchanged but still deactivates every toggle object, and that index is stored
        /// as the current tab.
        /// </summary>
        private void TabToShop(int index)
        {
            switch (index)
            {
                case 0:
                    shopTitle.text = TALNENIXLocalizationManager.Instance.GetLocalizedText(diamondTabTitle.initialGuid);
                    break;
                case 1:
                    shopTitle.text = TALNENIXLocalizationManager.Instance.GetLocalizedText(chestTabTitle.initialGuid);
                    break;
                case 2:
                    shopTitle.text = TALNENIXLocalizationManager.Instance.GetLocalizedText(materialTabTitle.initialGuid);
                    break;
            }
            
            for (int i = 0; i < toggleGameObjects.Count; i++)
            {
                toggleGameObjects[i].gameObject.SetActive(i == index);
            }

            _currentTab = index;
        }

        public void OnClickDiamondShop()
        {
            TabToShop(0);
        }
        
        public void OnClickChestShop()
        {
            TabToShop(1);
        }
        
        public void OnClickMaterialShop()
        {
            TabToShop(2);
        }

        private void OnEnable()
        {
            TabToShop(_currentTab);
        }
    }
}
