/*
 * Gathers every node of the runtime contract trees into card data, draws it through the pooled
 * card list, and on a click checks, pays and signs the contract, then redraws so each card shows
 * the new state.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// Lists every node of the runtime contract trees as a card. Clicking an unresearched node that
    /// the player can pay for pays it, signs the contract and shows the result popup.
    /// </summary>
    public class ContractInventorySubPage : BaseSubPage
    {
        [SerializeField] private ContractInfo infoTemplate;
        [SerializeField] private Transform infoRoot;

        private readonly List<ContractInfo> infos = new List<ContractInfo>();

        public override SubPageType Type => SubPageType.ContractInventory;

        public override void OnShow()
        {
            base.OnShow();
            Draw();
        }

        private void Draw()
        {
            // The template is only a clone source, so it stays hidden.
            infoTemplate.gameObject.SetActive(false);
            // Each tree's techtreeNodes are flattened, so a tree with three nodes yields three
            // cards, each paired with its owning tree.
            var contracts = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX)
                .GetAllRuntimeDataObjectsByType(typeof(ContractTree)).OfType<ContractTree>()
                .SelectMany(tree => tree.techtreeNodes.Select(node => new ContractInfoData(tree, node))).ToList();

            // Cards report their own Data on click, so the handler acts on whatever contract the
            // card shows now.
            PooledCards.Draw(infos, infoTemplate, infoRoot, contracts, (card, contract) => card.SetUp(contract),
                card => card.Button.onClick.AddListener(() => OnContractClicked(card.Data)));
        }

        private void OnContractClicked(ContractInfoData data)
        {
            string id = data?.Node?.techID;
            // A null id, an already researched node, or a failed cost check all stop here with
            // nothing paid.
            if (id == null || data.ContractTree.IsResearched(id) || !data.ContractTree.CheckCost(id))
            {
                return;
            }

            // The cost is consumed before the node is contracted; the popup is only optional
            // display after both.
            data.ContractTree.ConsumeCost(id);
            data.ContractTree.ContractNode(id);
            var popup = PopupManager.GetPopup(PopupType.ContractResultPopup) as ContractResultPopup;
            if (popup != null)
            {
                popup.Info.SetUp(data);
                popup.Open();
            }
            // Redrawing picks up the node's new researched state.
            Draw();
        }
    }
}
