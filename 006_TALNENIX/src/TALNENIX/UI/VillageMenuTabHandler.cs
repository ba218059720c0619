using System.Collections.Generic;
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// One tab of the village menu. It owns the sub-pages under it, keyed by their type, and shows
    /// one of them at a time.
    /// </summary>
    public abstract class VillageMenuTabHandler : MonoBehaviour
    {
        public abstract VillageMenuTabType Type { get; }

        protected SubPageType selectedSubPageType;
        protected Dictionary<SubPageType, ISubPage> subPageDict = new Dictionary<SubPageType, ISubPage>();

        protected virtual void Awake()
        {
            // Inactive sub-pages are included, since only the selected one is ever active.
            foreach (var subPage in GetComponentsInChildren<ISubPage>(true))
            {
                subPageDict[subPage.Type] = subPage;
            }
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The sub-pages are hidden first, so each shown one runs its OnHide before the tab goes
        /// inactive.
        /// </summary>
        public virtual void Hide()
        {
            foreach (var subPage in subPageDict.Values)
            {
                subPage.Hide();
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The others are hidden before the chosen one is shown. A type with no sub-page is still
        /// remembered as selected.
        /// </summary>
        protected void ShowSelectedSubPage(SubPageType type)
        {
            selectedSubPageType = type;
            foreach (var pair in subPageDict)
            {
                if (pair.Key != type)
                {
                    pair.Value.Hide();
                }
            }

            if (subPageDict.TryGetValue(type, out ISubPage subPage))
            {
                subPage.Show();
            }
        }
    }
}
