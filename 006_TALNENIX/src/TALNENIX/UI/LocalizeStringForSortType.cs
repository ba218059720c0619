/*
 * Holds a LocalizedString and an InventorySortType for one sort option. SetSortType points the
 * string's table entry at the name of the enum member, so each sort type needs a table entry named
 * exactly like it.
 */
using System;
using TALNENIX.Common;
using TMPro;
using UnityEngine;

namespace TALNENIX.UI
{
    using UnityEngine;
    using UnityEngine.Localization;
    using UnityEngine.Localization.Settings;
    using UnityEngine.UI;

    public class LocalizeStringForSortType : MonoBehaviour
    {
        [SerializeField] private LocalizedString localizedString;
        [SerializeField] private InventorySortType sortType;
        
        public LocalizedString LocalizedString
        {
            get
            {
                return localizedString;
            }
        }

        public InventorySortType SortType
        {
            get
            {
                return sortType;
            }
        }
        
        /// <summary>
        /// Only the entry reference changes. The serialized sortType field, and with it the
        /// SortType property, keeps its old value.
        /// </summary>
        public void SetSortType(InventorySortType sortType)
        {
            localizedString.TableEntryReference = Enum.GetName(typeof(InventorySortType), sortType);
        }
    }
}
