/*
 * Singleton that builds UI pages from the prefabs in a PageDatabase the first time each PageType
 * is asked for, and caches one instance per type. The show, close and lookup calls all go through
 * GetPage. A new page is therefore instantiated under the container and left inactive before its
 * first Show.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using Dradaria;
using MoreMountains.Tools;

namespace TALNENIX.UI
{
    public class PageContainer : MMSingleton<PageContainer>
    {
        public PageDatabase Database;

        public Dictionary<PageType, BasePage> Pages => pages;

        private Dictionary<PageType, BasePage> pages = new Dictionary<PageType, BasePage>();

        protected override void InitializeSingleton()
        {
            pages.Clear();
        }

        private BasePage CreatePage(PageType type)
        {
            var pagePrefab = Database.GetPagePrefab(type);
            if (pagePrefab == null)
            {
                // A missing prefab returns null here and is not cached, so each later request for
                // that type searches again and warns again.
                D.Warn($"Page prefab not found for type: {type}");
                return null;
            }

            var page = Instantiate(pagePrefab, this.transform);
            page.name = pagePrefab.name;
            page.gameObject.SetActive(false);

            pages[type] = page;
            return page;
        }

        /// <summary>
        /// Only pages already created are closed. The default excludeType of None skips only a page
        /// cached under None.
        /// </summary>
        public void CloseAll(PageType excludeType = PageType.None)
        {
            foreach (var page in pages)
            {
                if (page.Key == excludeType)
                    continue;
                page.Value.Close();
            }
        }

        public BasePage ShowPage(PageType type)
        {
            var page = GetPage(type);
            page?.Show();
            return page;
        }

        public BasePage ClosePage(PageType type)
        {
            var page = GetPage(type);
            page?.Close();
            return page;
        }

        public BasePage GetPage(PageType type)
        {
            if (!pages.TryGetValue(type, out var page))
            {
                page = CreatePage(type);
            }

            return page;
        }

        public bool IsAnyOpen(PageType excludeType = PageType.None)
        {
            return pages.Values.Any(page => page.IsOpen && page.Type != excludeType);
        }
    }
}
