/*
 * Editor-created asset holding page prefabs. GetPagePrefab walks the list in order, skips empty
 * entries and returns the first prefab whose Type matches, or null when none does.
 */
using TALNENIX;
using System.Collections.Generic;
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.UI
{
    [CreateAssetMenu(menuName = "Scriptable Object/Pages/PageDatabase", fileName = "PageDatabase")]
    public class PageDatabase : ScriptableObject
    {
        [SerializeField] private List<BasePage> pages = new List<BasePage>();
        
        public BasePage GetPagePrefab(PageType type)
        {
            foreach (var page in pages)
            {
                if (page != null && page.Type == type)
                    return page;
            }

            return null;
        }
    }
}
