/*
 * Shows one artifact slot in a list. Set stores the data and slot index, then Draw fills the icon
 * and a comma-joined stat line, or shows the lock when the slot holds no artifact.
 * SelectableConnect wires explicit up/down navigation to the neighboring slots, so the owning list
 * can chain its entries in order.
 */
using System.Linq;
using TALNENIX.Model;
using TALNENIX.World;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class ArtifactStatInfoHUD : MonoBehaviour
    {
        /// <summary>
        /// Serialized so a prefab can carry a starting value; Set overwrites it at runtime.
        /// </summary>
        [SerializeField] private int index;
        [SerializeField] private TMP_Text statText;
        [SerializeField] private GameObject lockIcon;
        [SerializeField] private Image itemIcon;
        [SerializeField] private TALNENIXSelectable selectable;
        
        public ArtifactData Data;
        
        public int Index => index;
        public TALNENIXSelectable Selectable => selectable;
        public Image ItemIcon => itemIcon;
        
        public void Set(ArtifactData data, int index)
        {
            Data = data;
            this.index = index;
            
            Draw(data);
        }

        public void SelectableConnect(TALNENIXSelectable up, TALNENIXSelectable down)
        {
            // Explicit mode moves focus only through the links set here, so left and right lead
            // nowhere because they stay unset.
            selectable.navigation = new Navigation()
            {
                mode = Navigation.Mode.Explicit,
                selectOnDown = down,
                selectOnUp = up,
            };
        }

        public void Draw(ArtifactData data)
        {
            // A null artifact means an empty or locked slot: the lock is shown, the text is
            // cleared and the icon is hidden.
            if (data == null) {
                if (lockIcon != null) {
                    lockIcon.SetActive(true);
                }
                if (statText != null) {
                    statText.text = "";
                }
                if (itemIcon != null) {
                    itemIcon.gameObject.SetActive(false);
                }
                return;
            }
            
            if (lockIcon != null) {
                lockIcon.SetActive(false);
            }
            
            if (itemIcon != null) {
                itemIcon.sprite = data.GetEquipIcon();
                itemIcon.gameObject.SetActive(true);
            }
            
            // One level boost is passed to every modifier, so two modifiers give text like "A, B"
            // with both scaled by the same level.
            float levelBoost = data.GetLevelBoost();
            var descs = data.baseStatMeta.Modifiers
                .Select(x => x.GetLocalizedStatDesc(levelBoost)).ToArray();
            string desc = string.Join(", ", descs);

            if (statText != null) {
                statText.text = desc;
            }
        }
    }
}
