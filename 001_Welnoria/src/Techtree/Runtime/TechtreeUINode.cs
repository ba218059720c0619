/*
 * Drives one tech node button in a uGUI tech tree. Setup binds it to a manager and a node, shows
 * the title and icon, wires the research button, and subscribes to the node's progress and
 * completion events and to the manager's unlock event. EdgeConnectionSetup then draws line objects
 * toward every node this one unlocks. Each event leads back to SetNodeState, which recolours the
 * button, icon, title and lines for the locked, unlocked or researched state. Pointer enter and
 * exit show and hide a tooltip, and OnDestroy removes the subscriptions that Setup added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using TMPro;
using GD.MinMaxSlider;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Events;
using Welnoria.Attributes;
using Welnoria.Events;

namespace Welnoria.Techtree.Runtime
{
    public class TechtreeUINode : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private TechtreeManager techtreeManager;
        private Techtree.TechtreeNode techtreeNode;
        private Techtree.TechtreeNode initialTechtreeNode;

        public TextMeshProUGUI titleLabel;
        public UnityEngine.UI.Image icon;
        [Header("uGUI Elements")]
        public Button researchButton;
        public GameObject progressParent;
        public Image progressBar;
        public TextMeshProUGUI progressTxt;
        public List<GameObject> onResearchedActiveUIObjects;

        [Header("Visual Feedback")]
        public Color iconColorLocked;
        public Color iconColorResearched;
        public Color buttonColorLocked;
        public Color buttonColorResearched;
        public Color titleColorLocked;
        public Color titleColorResearched;
        public Color lineColorLocked;
        public Color lineColorResearched;

        [Header("Settings")]
        public bool showTooltip = true;
        private List<UITechLine> lineConnections = new List<UITechLine>();

        private string techtreeName;
        private RectTransform rectTransform;
        private float researchTime;

        /// <summary>
        /// Must run before EdgeConnectionSetup, which reads the node and the RectTransform stored
        /// here, on this node and on every target node.
        /// </summary>
        public void Setup(TechtreeManager _manager, Techtree _techtree, Techtree.TechtreeNode _node, Techtree.TechtreeNode _initialNode, string _techtreeName)
        {
            techtreeName = _techtreeName;
            techtreeManager = _manager;
            techtreeNode = _node;
            initialTechtreeNode = _initialNode;

            rectTransform = GetComponent<RectTransform>();
            // Clearing the listeners first keeps a repeated Setup from queuing several research
            // requests per click.
            researchButton.onClick.RemoveAllListeners();
            researchButton.onClick.AddListener(() => { techtreeManager.ResearchTechInTechtree(typeof(Techtree), techtreeName, techtreeNode.techID); });

            // Falls back to the raw techID when no localized title is set.
            if(_node.TechTitle.IsEmpty == false)
            {
                titleLabel.text = _node.TechTitle.GetLocalizedString();
            }
            else
            {
                titleLabel.text = _node.techID;
            }
            

            // The icon comes from the initial asset's node with the same techID, not from the node
            // passed in.
            var technode = (_techtree.GetInitialDataObject() as Techtree).GetTechNode(_node.techID);
            icon.sprite = technode.techIcon;
           
            progressBar.fillAmount = 0;
            progressParent.SetActive(false);
            researchTime = _node.researchTime;

            techtreeNode.OnResearchProgress += Progress;
            techtreeNode.OnResearchComplete += ResearchCompleteHandler;
            techtreeManager.OnTechUnlocked?.RegisterListener(OnTechUnlocked);

            SetNodeState();
        }

        /// <summary>
        /// Builds one line for each match between this node's unlocksTechID entries and the given
        /// UI nodes, so a duplicated id or node yields duplicate lines. Each call replaces the
        /// list. Lines keep _lineProperties.lineColor until SetNodeState runs again.
        /// </summary>
        public void EdgeConnectionSetup(List<TechtreeUINode> _nodes, TechtreeUIBuilder.LineProperties _lineProperties, UnityEngine.UI.Image _nodeCanvas, Sprite _lineSprite)
        {
            lineConnections = new List<UITechLine>();
            for (int i = 0; i < techtreeNode.unlocksTechID.Count; i++)
            {
                for (int j = 0; j < _nodes.Count; j++)
                {
                    if (techtreeNode.unlocksTechID[i] == _nodes[j].techtreeNode.techID)
                    {
                        var edgeObject = new GameObject("Edge");
                        edgeObject.transform.SetParent(_nodeCanvas.transform, false);
                        var image = edgeObject.AddComponent<Image>();
                        // Moving the edge to the first sibling draws it first, and so behind the
                        // node graphics on the same canvas.
                        image.rectTransform.SetAsFirstSibling();
                        image.sprite = _lineSprite;
                        image.type = Image.Type.Sliced;

                        var techLine = edgeObject.AddComponent<UITechLine>();
                        techLine.image = image;
                        techLine.lineWidth = _lineProperties.lineWidth;
                        // The line runs from this node to the node it unlocks.
                        techLine.pos1 = rectTransform;
                        techLine.pos2 = _nodes[j].GetComponent<RectTransform>();
                        techLine.lineOrientation = _lineProperties.lineOrientation;
                        techLine.lineColor = _lineProperties.lineColor;

                        lineConnections.Add(techLine);

                    }
                }
            }
        }

        private void OnTechUnlocked(TechtreeEventData _eventData)
        {
            // The event can carry several nodes; the state is refreshed when any of them matches
            // this node's techID.
            for (int i = 0; i < _eventData.unlockedTechNodes.Count; i++)
            {
                if (_eventData.unlockedTechNodes[i].techID == techtreeNode.techID)
                    SetNodeState();
            }

        }

        private void ResearchCompleteHandler(Techtree.TechtreeNode _node)
        {
            progressParent.SetActive(false); //Hide progress UI elements            
            SetNodeState();
        }

        /// <summary>
        /// _value is the remaining research time. Example: researchTime 10 and _value 2.5 give 1 -
        /// 0.25 = 0.75, shown as a fill of 0.75 and the text 75%.
        /// </summary>
        private void Progress(float _value)
        {
            if (progressParent.activeSelf == false)
                progressParent.SetActive(true);

            float _normalizedValue = 1 - (_value / researchTime);
            progressBar.fillAmount = _normalizedValue;

            if (progressTxt != null)
                progressTxt.text = (_normalizedValue * 100).ToString("N0") + "%";

        }

        /// <summary>
        /// The three checks run in order, so a node that is both unlocked and researched ends with
        /// the researched look and a disabled button. The unlocked branch uses plain white instead
        /// of the configured colours and leaves the line colours alone.
        /// </summary>
        private void SetNodeState()
        {
            // With no button assigned, nothing is updated, including the title, icon and lines.
            if (researchButton == null)
                return;

            if (techtreeNode.unlocked == true)
            {
                researchButton.interactable = true;
                TextMeshProUGUI _buttonText = researchButton.GetComponentInChildren<TextMeshProUGUI>();

                if (_buttonText != null)
                    _buttonText.text = "Research";

                titleLabel.color = Color.white;
                icon.color = Color.white;
                researchButton.GetComponent<Image>().color = Color.white;
            }

            if (techtreeNode.unlocked == false)
            {
                researchButton.interactable = false;
                TextMeshProUGUI _buttonText = researchButton.GetComponentInChildren<TextMeshProUGUI>();
                
                if(_buttonText != null)
                    _buttonText.text = "Locked";

                titleLabel.color = titleColorLocked;
                icon.color = iconColorLocked;
                researchButton.GetComponent<Image>().color = buttonColorLocked;

                for (int i = 0; i < lineConnections.Count; i++)
                    lineConnections[i].lineColor = lineColorLocked;
            }

            if(techtreeNode.researched == true)
            {
                researchButton.interactable = false;               
                TextMeshProUGUI _buttonText = researchButton.GetComponentInChildren<TextMeshProUGUI>();

                if (_buttonText != null)
                    _buttonText.text = "Researched";
               
                titleLabel.color = titleColorResearched;
                icon.color = iconColorResearched;
                researchButton.GetComponent<Image>().color = buttonColorResearched;

                // These objects are only switched on here; no branch switches them off again.
                for (int i = 0; i < onResearchedActiveUIObjects.Count; i++)
                {
                    onResearchedActiveUIObjects[i].SetActive(true);
                }

                for (int i = 0; i < lineConnections.Count; i++)
                    lineConnections[i].lineColor = lineColorResearched;
            }
        }

        /// <summary>
        /// Undoes the three subscriptions made in Setup so that a destroyed node stops receiving
        /// progress and unlock callbacks.
        /// </summary>
        private void OnDestroy()
        {
            techtreeNode.OnResearchProgress -= Progress;
            techtreeNode.OnResearchComplete -= ResearchCompleteHandler;
            techtreeManager.OnTechUnlocked?.UnregisterListener(OnTechUnlocked);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (techtreeNode == null)
                return;

            if (showTooltip == false)
                return;

            // The title and the description each fall back to techID when empty; the costs shown
            // come from the initial node, not the live one.
            TechtreeTooltipSystem.Show(techtreeNode.TechTitle.IsEmpty == false ? techtreeNode.TechTitle.GetLocalizedString() : techtreeNode.techID, techtreeNode.TechDesc.IsEmpty == false ? techtreeNode.TechDesc.GetLocalizedString() : techtreeNode.techID, initialTechtreeNode.researchCosts);

        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // Hides on any exit while tooltips are on, without the null-node check used on enter.
            if (showTooltip == false)
                return;

            TechtreeTooltipSystem.Hide();
        }
    }
}
