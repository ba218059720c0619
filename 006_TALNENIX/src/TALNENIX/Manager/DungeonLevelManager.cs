/*
 * Runs dungeon levels on top of the shared level manager base, tying camera bounds to a
 * LevelBoundsComponent and spawning the player's hero. Awake copies the component's colliders into
 * the inherited bounds fields. Each time DungeonManager reports a dungeon start, Awake's
 * subscription asks the component to set its bounds up. Start fixes the spawn position before the
 * base start logic, and InitializationCoroutine spawns the hero there, fades in, raises the level
 * start events and preloads the stage result popup. While enabled, the manager listens for
 * cutscene events and Steam overlay changes.
 */
using System.Collections;
using TALNENIX.Common;
using TALNENIX.UI;
using Dradaria;
using Dradaria.Extensions.Wrappers;
using Dradaria.SteamWork;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class DungeonLevelManager : LevelManagerWrapper
    {
        /// <summary>
        /// Optional. When it is missing or has no colliders, IsUseBounds is false, Awake skips the
        /// bounds wiring, and GetBounds falls back to a unit box.
        /// </summary>
        [SerializeField]
        private LevelBoundsComponent _levelBoundsComponent;
        
       protected override void Awake()
       {
           base.Awake();
           
            if (IsUseBounds == false)
            {
                return;
            }
            
            _collider2D =  _levelBoundsComponent.BoundsCollider2D;
            _collider = _levelBoundsComponent.BoundsCollider;
            
            // Every OnDungeonStart emission reruns SetupLevelBounds, which pushes the bounds to
            // listeners and to the camera confiner. AddTo(this) ends the subscription when this
            // component is destroyed.
            MMSingleton<DungeonManager>.Instance.OnDungeonStart
                .AsObservable()
                .Subscribe(_ =>
                {
                    D.Log("DungeonLevelManager:  Setting up level bounds.");
                    _levelBoundsComponent.SetupLevelBounds();
                })
                .AddTo(this);
        }

        protected override void Start()
        {
            // A missing spawn point puts the hero at the world origin. The value is set before
            // base.Start so that it is in place when the hero is created.
            _initialSpawnPointPosition = (InitialSpawnPoint == null) ? Vector3.zero : InitialSpawnPoint.transform.position;

            base.Start();
        }
        
        /// <summary>
        /// Each registration here has a matching removal in OnDisable, including the Steam overlay
        /// handler, so a disabled manager receives none of these callbacks.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            
            // Register for cutscene events
            DungeonCutsceneStartEvent.Register(OnCutsceneStart);
            DungeonCutsceneCompletedEvent.Register(OnCutsceneCompleted);
            
            // Steam 오버레이 상태 변경 이벤트 핸들러 등록
            SteamManager.Instance.OnSteamOverlayStateChanged += OnSteamOverlayStateChanged;
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            
            // Unregister for cutscene events
            DungeonCutsceneStartEvent.Unregister(OnCutsceneStart);
            DungeonCutsceneCompletedEvent.Unregister(OnCutsceneCompleted);
            
            // Steam 오버레이 상태 변경 이벤트 핸들러 해제
            SteamManager.Instance.OnSteamOverlayStateChanged -= OnSteamOverlayStateChanged;
        }

        /// <summary>
        /// Sets no camera confiner itself; dungeon bounds reach the camera through SetupLevelBounds
        /// when the dungeon starts.
        /// </summary>
        protected override IEnumerator InitializationCoroutine()
        {
            // if we don't have a character manager, we exit
            if (!MMSingleton<CharacterManager>.HasInstance)
            {
                yield break;
            }

            Players = new System.Collections.Generic.List<Character>();

            if (SpawnDelay > 0f)
            {
                yield return MMCoroutine.WaitFor(SpawnDelay);
            }
            
            // 직전 로드한 캐릭터를 선택
            HeroType heroType = HeroType.Yuri;
            // Yuri is the fallback. The saved hero replaces it only if the key exists and
            // CheckIsValidHero accepts it.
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

            MMFadeOutEvent.Trigger(IntroFadeDuration, FadeCurve, FaderID, true, Vector3.zero);

            TopDownEngineEvent.Trigger(TopDownEngineEventTypes.LevelStart);
            MMGameEvent.Trigger("Load");

            // Selection and start follow the LevelStart and Load events.
            MMSingleton<CharacterManager>.Instance.SelectHero(heroType);
            MMSingleton<CharacterManager>.Instance.StartHero();

            // 스테이지 결과 창 미리 불러오기
            PopupManager.GetPopup(PopupType.StageResultPopup);
            
            MMGameEvent.Trigger("CameraBound");
        }
        
        /// <summary>
        /// Returns a unit box at the origin when no component is assigned. Otherwise it returns the
        /// component's answer, which is also a unit box until the component's bounds are set up.
        /// </summary>
        public Bounds GetBounds()
        {
            if (_levelBoundsComponent == null)
            {
                return new Bounds(Vector3.zero, Vector3.one);
            }
            return _levelBoundsComponent.GetBounds();
        }
        
        public bool IsUseBounds => _levelBoundsComponent != null && _levelBoundsComponent.IsUseBounds;
        
        // Event handlers for cutscene events
        private void OnCutsceneStart()
        {
            D.Log("DungeonLevelManager: Cutscene started.");

            if (IsUseBounds)
            {
                D.Log("DungeonLevelManager: Cutscene started. Disabling bounds.");
            }
        }
        
        private void OnCutsceneCompleted()
        {
            D.Log("DungeonLevelManager: Cutscene completed.");
            
            if (IsUseBounds)
            {
                D.Log("DungeonLevelManager: Cutscene completed. Enabling bounds.");
            }
        }

        // Steam 오버레이 상태 변경 시 던전 메뉴 페이지를 보여줌
        private void OnSteamOverlayStateChanged()
        {
            // The handler receives no state argument, so the dungeon menu page is shown on every
            // overlay change, whether the overlay opens or closes.
            MMSingleton<PageContainer>.Instance.ShowPage(PageType.DungeonMenuPage);
        }
    }
}
