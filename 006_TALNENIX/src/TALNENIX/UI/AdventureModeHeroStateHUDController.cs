/*
 * Reads the cached adventure dungeon state from local storage and refreshes the hero's health bar,
 * experience bar and tech-tree resource counters, each only if it is assigned. It then checks the
 * curses returned by FindCurseToShine against a JSON list saved under the shine-curse key. Curses
 * not yet in that list go to the shine popup, which is opened, and then SaveCurseToShine is
 * called. Draw runs on every AdventureModeUpdateEvent while the component is enabled. Subclasses
 * supply FindCurseToShine and SaveCurseToShine; the base FindCurseToShine returns an empty list,
 * so the popup cannot open without an override.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using Newtonsoft.Json;
using UI;
using UnityEngine;
using UnityEngine.UI;
namespace TALNENIX.UI
{
    public class AdventureModeHeroStateHUDController : MonoBehaviour
    {
        public ProgressBar healthBar;
        public ProgressBar expBar;
        public TALNENIX.Model.ExperienceProgression experienceProgression;

        public TechtreeResourceCounterListView resourceCounterListView;
        public void Draw()
        {
            var cache = MMPersistentSingleton<TALNENIX.Manager.TALNENIXSaveLoadManager>.Instance.LocalStorage.Get(Common.LocalSaveKey.ADVENTURE_DUNGEON_CACHE,
                                                                                        new Model.AdventureDungeonCache());


            if (healthBar)
            {
                healthBar.SetValue(cache.HeroState.Health, cache.HeroState.MaxHealth, "N2");
                healthBar.SetProgressByPercent(cache.HeroState.Health / cache.HeroState.MaxHealth,ProgressBarType.StartMiddleEnd);
            }
            if (expBar)
            {
                var expProgress = experienceProgression.CalculateProgressByExp(cache.HeroState.Exp);
                expBar.SetProgressByPercent(expProgress, ProgressBarType.One);
            }

            if (resourceCounterListView)
            {
                // Reset runs before Show, so counters from an earlier Draw do not stay next to the
                // new resource set.
                resourceCounterListView.Reset();
                resourceCounterListView.Show(cache.TechTreeResource);
            }

          
            List<Common.CurseType> shineCurseList = new List<Common.CurseType>();
            List<Common.CurseType> shineCurseList_newFind = new List<Common.CurseType>();
            if (MMPersistentSingleton<TALNENIX.Manager.TALNENIXSaveLoadManager>.Instance.LocalStorage.Has(Common.LocalSaveKey.ADVENTURE_MODE_SHINE_CURSE_LIST))
            {
                // The saved list is JSON text and is read only when the key exists; otherwise it
                // stays empty and every curse found counts as new.
                shineCurseList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Common.CurseType>>(MMPersistentSingleton<TALNENIX.Manager.TALNENIXSaveLoadManager>.Instance.LocalStorage.Get<string>(Common.LocalSaveKey.ADVENTURE_MODE_SHINE_CURSE_LIST, string.Empty));

                
            }
            // Only curses missing from the saved list are new; e.g. saved [A] and found [A, B]
            // sends only [B] to the popup.
            foreach (var findCurse in FindCurseToShine())
            {
                if (!shineCurseList.Contains(findCurse))
                {
                    shineCurseList_newFind.Add(findCurse);
                }
            }

            if (shineCurseList_newFind.Count > 0)
            {
                // The popup is initialized with the new curses before it is opened, so it opens
                // with them already set.
                Manager.PopupManager.GetPopup(Common.PopupType.AdventureModeShinePopup).GetComponent<AdventureModeShinePopup>().Initialize(shineCurseList_newFind);
                Manager.PopupManager.OpenPopup(Common.PopupType.AdventureModeShinePopup, null);
                // This runs only when at least one new curse was found, which gives an override
                // the chance to persist them so the next Draw does not show them again.
                SaveCurseToShine();
            }

        }

        protected virtual List<Common.CurseType> FindCurseToShine()
        {
            return new List<Common.CurseType>();
        }
        protected virtual void SaveCurseToShine()
        {
            new List<Common.CurseType>();
        }
        protected virtual void OnUpdate()
        {
            Draw();
        }

        protected void OnEnable()
        {
            // Registering here and unregistering in OnDisable keeps a disabled HUD from redrawing
            // on update events.
            TALNENIX.Manager.AdventureModeUpdateEvent.Register(OnUpdate);
        }

        protected void OnDisable()
        {
            TALNENIX.Manager.AdventureModeUpdateEvent.Unregister(OnUpdate);
        }
    }
}
