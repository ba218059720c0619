/*
 * Shows either a locked state or a comma-joined list of localized stat modifier descriptions in
 * one text field.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class StatInfoHUD : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text statText;

        [SerializeField]
        private GameObject lockIcon;

        [SerializeField]
        private List<StatModifierData> _modifiers;
        
        /// <summary>
        /// When locked, it shows the lock icon, blanks the text and ignores modifiers. When
        /// unlocked with null modifiers, it hides the lock and shows ERROR. Otherwise each
        /// modifier's description at levelBoost (default 1) is joined with ", ", so two modifiers
        /// give "A, B" and an empty list gives an empty string.
        /// </summary>
        public void Set(bool isLocked, List<StatModifierData> modifiers = null, float levelBoost = 1f)
        {
            if (isLocked)
            {
                if (lockIcon != null)
                {
                    lockIcon.SetActive(true);
                }

                if (statText != null)
                {
                    statText.text = "";
                }

                return;
            }
            
            if (lockIcon != null)
            {
                lockIcon.SetActive(false);
            }
            
            if (modifiers == null)
            {
                if (statText != null)
                {
                    statText.text = "ERROR";
                }

                return;
            }
            
            // The caller's list is stored by reference, so later changes to it show up in
            // _modifiers.
            _modifiers = modifiers;
            
            var modifierDescs = _modifiers.Select(x => x.GetLocalizedStatDesc(levelBoost)).ToArray();
            var concatDesc = string.Join(", ", modifierDescs);
            
            if (statText != null)
            {
                statText.text = concatDesc;
            }
        }
    }
}
