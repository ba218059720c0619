/*
 * Shows a tooltip that follows the mouse, with an optional header, a body text and a row of
 * research-cost entries. A cost number turns red when the player's current amount of that resource
 * is below it. The static Show and Hide calls go through the single stored TechtreeTooltipSystem
 * to its tooltip component, which fills its fields in SetText before it is activated. A
 * TechtreeTooltipSystem must have run Awake before Show or Hide is called, because both read the
 * static instance.
 */
using Welnoria.Attributes;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace Welnoria.Techtree.Runtime
{

    public class TechtreeDescriptionTooltip : MonoBehaviour
    {
        public RectTransform rectTransform;
        public TextMeshProUGUI headerField;
        public TextMeshProUGUI contentField;
        public GameObject resources;
        public GameObject singleResource;
        public LayoutElement layoutElement;
        public int characterWrapLimit;

        private List<GameObject> resourceObjects = new List<GameObject>();
        public Vector2 positionOffset;

        /// <summary>
        /// Passing null resources leaves the cost entries from an earlier call in place and does
        /// not touch the resources container. Passing a list, even an empty one, destroys the old
        /// entries and builds one entry per cost.
        /// </summary>
        public void SetText(string _content, string _header = "", List<Techtree.TechtreeNode.ResearchCost> _resources = null)
        {
            if (string.IsNullOrEmpty(_header))
            {
                headerField.gameObject.SetActive(false);
            }
            else
            {
                headerField.gameObject.SetActive(true);
                headerField.text = _header;
            }

            if (_resources != null)
            {
                for (int i = 0; i < resourceObjects.Count; i++)
                {
                    // Destroy takes effect at the end of the frame, so old entries can still be
                    // visible for the current frame. Clearing the list afterwards keeps them from
                    // being destroyed a second time.
                    Destroy(resourceObjects[i]);
                }
                resourceObjects.Clear();
                resources.SetActive(true);
                for (int i = 0; i < _resources.Count; i++)
                {
                    var resourceDisplay = Instantiate(singleResource);
                    resourceDisplay.transform.SetParent(resources.transform, false);
                    // The singleResource template needs a child named "Icon" with an Image and a
                    // child named "Txt" with a TextMeshProUGUI, because these lookups use those
                    // names.
                    var icon = resourceDisplay.transform.Find("Icon");
                    var valueTxt = resourceDisplay.transform.Find("Txt");
                    icon.GetComponent<Image>().sprite = _resources[i].techtreeResource.icon;
                    var targetTxt = valueTxt.GetComponent<TMPro.TextMeshProUGUI>();
                    targetTxt.text = _resources[i].costs.ToString();
                    var valueTechtreeResource = _resources[i].techtreeResource.GetRuntimeDataObject() as TechtreeResources;
                    // For example, holding 40 of a resource against a cost of 50 shows "50" in
                    // red. Holding 50 or more shows it in white.
                    if (valueTechtreeResource.value < _resources[i].costs)
                    {
                        targetTxt.color = Color.red;
                    }
                    else
                    {
                        targetTxt.color = Color.white;
                    }
                    resourceDisplay.SetActive(true);
                    resourceObjects.Add(resourceDisplay);
                }
            }

            contentField.text = _content;

            // The wrap check runs only when both texts are non-empty. The layout element is
            // enabled when either text is longer than characterWrapLimit characters, so with a
            // limit of 80 a 120-character body turns it on.
            if (!string.IsNullOrEmpty(contentField.text) && !string.IsNullOrEmpty(headerField.text))
            {
                int headerLength = headerField.text.Length;
                int contentLength = contentField.text.Length;

                layoutElement.enabled = (headerLength > characterWrapLimit || contentLength > characterWrapLimit) ? true : false;
            }
        }

        void Update()
        {
            Vector2 position = Input.mousePosition;
            // Every frame while the tooltip is active, its transform is moved to the mouse
            // position in screen pixels.
            transform.position = position;
        }
    }

    public class TechtreeTooltipSystem : MonoBehaviour
    {
        /// <summary>
        /// Each Awake overwrites this field, so Show and Hide use the TechtreeTooltipSystem that
        /// woke last.
        /// </summary>
        private static TechtreeTooltipSystem instance;
        public TechtreeDescriptionTooltip tooltip;

        public void Awake()
        {
            instance = this;
        }

        public static void Show(string _content, string _header = "", List<Techtree.TechtreeNode.ResearchCost> _resources = null)
        {
            // When no tooltip is assigned, Show does nothing.
            if (instance.tooltip == null)
                return;
            // The text is set before activation, so the tooltip appears with its new content
            // already in place.
            instance.tooltip.SetText(_content, _header, _resources);
            instance.tooltip.gameObject.SetActive(true);
        }

        public static void Hide()
        {
            instance.tooltip.gameObject.SetActive(false);
        }
    }
}
