/*
 * Starts an adventure map level once the shared data library is ready. Start either runs
 * StartLevel at once or defers it to the library's initialization event, and StartLevel launches
 * the setup coroutine. The coroutine waits out the spawn delay and spawns the last selected hero
 * if it is still valid. It then confines the camera when level bounds are enabled, fades in,
 * raises the level start events, and selects and starts the hero.
 */
using System.Collections;
using TALNENIX.Common;
using TALNENIX.UI;
using Welnoria;
using Dradaria.Extensions.Wrappers;
using Dradaria.SteamWork;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class AdventureMapLevelManager : LevelManagerWrapper
    {
        public DataLibrary dataLibrary;

        /// <summary>
        /// Replaces the base Start without calling it. When the library is not yet initialized,
        /// StartLevel runs later from the OnDataInitialized callback instead of on this frame.
        /// </summary>
        protected override void Start()
        {
            if (this.dataLibrary.IsInitialized)
            {
                StartLevel();
            }
            else
            {
                this.dataLibrary.OnDataInitialized += StartLevel;
            }
        }

        protected virtual void StartLevel()
        {
            StartCoroutine(DefaultInitializationCoroutine());
        }

        protected virtual IEnumerator DefaultInitializationCoroutine()
        {
            // if we don't have a character manager, we exit
            if (!MMSingleton<CharacterManager>.HasInstance)
            {
                yield break;
            }

            // Players is reset to an empty list before the spawn, so the level begins with no
            // tracked players.
            Players = new System.Collections.Generic.List<Character>();

            if (SpawnDelay > 0f)
            {
                yield return MMCoroutine.WaitFor(SpawnDelay);
            }

            BoundsCollider = _collider;
            
            // 직전 로드한 캐릭터를 선택
            HeroType heroType = HeroType.Yuri;
            // Yuri is the fallback. The saved hero replaces it only if the key exists and
            // CharacterManager accepts it, so a stored hero that fails CheckIsValidHero still
            // spawns Yuri.
            if(MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Has(LocalSaveKey.LAST_SELECTED_HERO_TYPE))
            {
                HeroType lastSelected = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get(
                    key: LocalSaveKey.LAST_SELECTED_HERO_TYPE,
                    defaultValue: HeroType.Yuri);
                
                if(MMSingleton<CharacterManager>.Instance.CheckIsValidHero(lastSelected))
                {
                    heroType = lastSelected;
                }
            }
            MMSingleton<CharacterManager>.Instance.CreateHero(heroType, _initialSpawnPointPosition);

            if (UseLevelBounds)
            {
                MMCameraEvent.Trigger(MMCameraEventTypes.SetConfiner, null, BoundsCollider);
            }

            MMFadeOutEvent.Trigger(IntroFadeDuration, FadeCurve, FaderID, true, Vector3.zero);
            TopDownEngineEvent.Trigger(TopDownEngineEventTypes.LevelStart);
            MMGameEvent.Trigger("Load");
            
            // The hero is selected and started only after the LevelStart and Load events have been
            // raised.
            MMSingleton<CharacterManager>.Instance.SelectHero(heroType);
            MMSingleton<CharacterManager>.Instance.StartHero();

            MMGameEvent.Trigger("CameraBound");
        }
    }
}
