/*
 * Fills a contract card from a tech tree node: icon, localized title and description, total
 * research cost, and overlays showing whether the node is already researched or affordable. SetUp
 * stores the data, fills the visuals, then picks either the cost view or the contracted view from
 * the tree's researched state. SetUpCostInfo colors the cost by whether every resource covers its
 * cost. Missing data or a missing node only disables the button and leaves earlier visuals in
 * place.
 */
using TALNENIX.Model;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{ 
    public class ContractInfo : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private GameObject costInfoRoot;
        [SerializeField] private TMP_Text costText;
        [SerializeField] private Color enoughColor = Color.white;
        [SerializeField] private Color notEnoughColor = Color.red;
        [SerializeField] private Button button;
        [SerializeField] private GameObject unableCoverOverlay;
        [SerializeField] private GameObject contractedCoverOverlay;

        /// <summary>
        /// Holds the last data passed to SetUp, kept even when null so that Data reflects it.
        /// </summary>
        protected ContractInfoData data;


        public Image Icon => icon;
        public TMP_Text NameText => nameText;
        public TMP_Text DescText => descText;
        public GameObject CostInfoRoot => costInfoRoot;
        public TMP_Text CostText => costText;
        public Color EnoughColor => enoughColor;
        public Color NotEnoughColor => notEnoughColor;
        public Button Button => button;
        public GameObject UnableCoverOverlay => unableCoverOverlay;
        public GameObject ContractedCoverOverlay => contractedCoverOverlay;
        public ContractInfoData Data => data;

        public virtual void SetUp(ContractInfoData data)
        {
            this.data = data;

            if(data != null && data.Node != null)
            {
                TALNENIXTechTreeNode node = data.Node;

                if (icon != null)
                {
                    icon.sprite = node.techIcon;
                }

                if (nameText != null)
                {
                    // An empty localized title falls back to the raw techID.
                    nameText.text = node.TechTitle.IsEmpty ? node.techID : node.TechTitle.GetLocalizedString();
                }
                if (descText != null)
                {
                    descText.text = node.TechDesc.IsEmpty ? node.techID : node.TechDesc.GetLocalizedString();
                }

                SetUpCostInfo(node.researchCosts);

                if (button)
                {
                    button.interactable = true;
                }

                // When not yet researched, the cost is shown and the unable overlay covers the
                // card only when CheckCost fails for this tech.
                if (!data.ContractTree.IsResearched(node.techID))
                {
                    if (costInfoRoot)
                    {
                        costInfoRoot.SetActive(true);
                    }
                    if (unableCoverOverlay)
                    {
                        unableCoverOverlay.SetActive(!data.ContractTree.CheckCost(node.techID));
                    }
                    if (contractedCoverOverlay)
                    {
                        contractedCoverOverlay.SetActive(false);
                    }
                }
                else
                {
                    // When already researched, the cost and unable overlay are hidden and the
                    // contracted overlay is shown instead.
                    if (costInfoRoot)
                    {
                        costInfoRoot.SetActive(false);
                    }
                    if(unableCoverOverlay)
                    {
                        unableCoverOverlay.SetActive(false);
                    }
                    if(contractedCoverOverlay)
                    {
                        contractedCoverOverlay.SetActive(true);
                    }
                }
            }
            else if(button)
            {
                // Without data or a node, the button is disabled but the icon, texts and overlays
                // keep whatever the previous SetUp set.
                button.interactable = false;
            }
        }

        /// <summary>
        /// Checks affordability per resource, then shows the summed cost. Each cost looks up the
        /// runtime clone of its resource by guid; a missing clone or a value below the cost marks
        /// the total as not enough and stops the loop.
        /// </summary>
        private void SetUpCostInfo(List<TALNENIXTechTreeResearchCost> researchCosts)
        {
            if(CostText != null)
            {
                bool enough = true;
                foreach (var researchCost in researchCosts) 
                {
                    var runtimeCurrency = researchCost.techtreeResource.relatedLibraryObject.GetInitialDataObjectByGuid(researchCost.techtreeResource.guid).runtimeClone as Welnoria.Techtree.TechtreeResources;
                    if(runtimeCurrency != null && runtimeCurrency.value >= researchCost.costs)
                    {
                        continue;
                    }
                    else
                    {
                        enough = false;
						break;
					}
                }

                // The text is the sum of all costs after a TextMeshPro sprite tag, e.g. costs of
                // 300 and 1200 show as 1,500 with the N0 format under an English culture.
                string costStr = "<sprite=\"currency_icon\" name=\"diamond_icon\"> " + researchCosts.Sum(x => x.costs).ToString("N0"); 
                CostText.text = costStr;

                if (enough)
                {
                    CostText.color = enoughColor;   
                }
                else
                {
                    CostText.color = notEnoughColor;
                }
            }
        }
    }
}
