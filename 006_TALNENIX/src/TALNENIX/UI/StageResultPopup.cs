/*
 * Drives the end-of-stage result popup. Opening refreshes the dungeon HUD, shows the result page
 * and pauses the game with the pause-menu method, and closing unpauses it. While a
 * LevelUpNoticePopup or StoryModeSlotMachinePopup is visible, the CanvasGroup is made
 * non-interactive; this is tracked through global popup open and close events that are registered
 * only while the popup is enabled. UpdateResult sets the outcome, which switches the title and
 * button rows. The buttons return to the village's battle lobby, reload the Dungeon scene with the
 * current stage keys, or load the next valid stage, falling back to a notice popup when none
 * exists.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Scenes;
using Dradaria;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using TALNENIX.Model;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class StageResultPopup : BasePopup
    {
        /// <summary>
        /// Outcome from the last UpdateResult call; it is serialized, so the inspector value stands
        /// until that call.
        /// </summary>
        [SerializeField] private bool _isClear;
        /// <summary>
        /// Title and body of the notice that OnContinueButton shows when no next valid stage
        /// exists.
        /// </summary>
        [SerializeField] private LocalizedString buyDLCTitle;
        [SerializeField] private LocalizedString buyDLCdesc;
        
        private CanvasGroup canvasGroup;

        public DungeonInfoHUD DungeonInfo;
        public GameObject ClearTitle;
        public GameObject FailedTitle;
        public GameObject RecordPage;
        public GameObject ResultPage;
        public LayoutGroup ClearButtonLayout;
        public LayoutGroup FailedButtonLayout;
        public GameObject NextStageButton;

        protected override void Awake()
        {
            base.Awake();
            // Cached once; RequireComponent keeps a CanvasGroup present for SetInteractable.
            canvasGroup = GetComponent<CanvasGroup>();
            OnOpenEvent.Subscribe(_ =>
            {
                UpdateInfo();
                OpenResultPage();
                // Pauses after the pages are set.
                MMPersistentSingleton<GameManager>.Instance.Pause(PauseMethods.PauseMenu, false);
            })
                .AddTo(this);

            OnCloseEvent.Subscribe(_ =>
            {
                MMPersistentSingleton<GameManager>.Instance.UnPause(PauseMethods.PauseMenu);
            })
                .AddTo(this);
        }

        protected virtual void OnEnable()
        {
            PopupOpenEvent.Register(OnPopupOpened);
            PopupCloseEvent.Register(OnPopupClosed);
            
            // 팝업이 이미 열려있다면 SetInteractable(false) 호출
            if (PopupManager.VisiblePopups.Any(p => p is LevelUpNoticePopup || p is StoryModeSlotMachinePopup))
            {
                SetInteractable(false); 
            }
            else
            {
                SetInteractable(true);
            }
        }

        protected virtual void OnDisable()
        {
            PopupOpenEvent.Unregister(OnPopupOpened);
            PopupCloseEvent.Unregister(OnPopupClosed);
        }

        private void OnPopupOpened(BasePopup popup)
        {
            if(popup is LevelUpNoticePopup || popup is StoryModeSlotMachinePopup)
            {
                SetInteractable(false);
            }
        }

        private void OnPopupClosed(BasePopup popup)
        {
            if (popup is LevelUpNoticePopup || popup is StoryModeSlotMachinePopup)
            {
                // 방금 닫힌 팝업을 제외하고 다른 팝업이 열려있는지 확인
                if (!PopupManager.VisiblePopups.Any(p => p != popup && (p is LevelUpNoticePopup || p is StoryModeSlotMachinePopup)))
                {
                    SetInteractable(true);
                }
            }
        }

        public void SetInteractable(bool value)
        {
            // Only input is blocked; alpha and raycast blocking are left as they are.
            canvasGroup.interactable = value;
        }

        public void UpdateInfo()
        {
            if(DungeonInfo != null)
            {
                DungeonInfo.UpdateInfo();
            }
        }

        public void UpdateResult(bool isClear)
        {
            _isClear = isClear;
            ClearTitle.SetActive(_isClear);
            FailedTitle.SetActive(!_isClear);
            
            if (_isClear)
            {
                // The next-stage button appears only when TryGetNextStageInfo finds a next stage;
                // the keys it outputs are not used here.
                if(MMSingleton<DungeonManager>.Instance.TryGetNextStageInfo(out var nextBlueprintKey, out var nextSectorKey, out var nextStageSetting))
                {
                    NextStageButton.SetActive(true);
                }
                else
                {
                    ClearButtonLayout.gameObject.SetActive(false);
                    NextStageButton.SetActive(false);
                }
                FailedButtonLayout.gameObject.SetActive(false);
                ClearButtonLayout.gameObject.SetActive(true);
                
            }
            else
            {
                FailedButtonLayout.gameObject.SetActive(true);
                ClearButtonLayout.gameObject.SetActive(false);
            }
        }

        public void OpenRecordPage()
        {
            RecordPage.SetActive(true);
            ResultPage.SetActive(false);
        }

        public void OpenResultPage()
        {
            RecordPage.SetActive(false);
            ResultPage.SetActive(true);
        }

        public void OnConfirmButton()
        {
            // 마을로 돌아갈 때 스테이지 선택 화면 보여주도록
            var sceneParam = new SceneLoadParams(PageType.BattleLobbyPage);
            MMPersistentSingleton<SceneNavigator>.Instance.BackToVillage(sceneParam, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
        }

        public void OnRetryButton()
        {
            var dungeonManager = MMSingleton<DungeonManager>.Instance;
            if (dungeonManager == null)
            {
                D.Warn("DungeonManager is not found!");
                return;
            }
            // Retry needs the current stage's blueprint, sector and stage setting; without them it
            // only logs a warning.
            if (!dungeonManager.TryGetCurrentStageInfo(out var blueprintKey, out var sectorKey, out var stageSetting))
            {
                D.Warn("Failed to get current stage info!");
                return;
            }
            D.Log($"OnRetryButton: {blueprintKey}, {sectorKey}, {stageSetting}");
            var sceneParam = new SceneLoadParams(blueprintKey, sectorKey, stageSetting);
            // Reloads the Dungeon scene with the same keys, so the stage starts over.
            MMPersistentSingleton<SceneNavigator>.Instance.LoadScene("Dungeon", sceneParam, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
        }

        public void OnContinueButton()
        {
            var dungeonManager = MMSingleton<DungeonManager>.Instance;
            if (dungeonManager == null)
            {
                D.Warn("DungeonManager is not found!");
                return;
            }
            // Uses TryGetNextValidStageInfo, which is separate from the TryGetNextStageInfo check
            // that decided whether the button shows.
            if (!dungeonManager.TryGetNextValidStageInfo(out var blueprintKey, out var sectorKey, out var stageSetting))
            {
                D.Warn("Failed to get next stage info!");
                // The notice has only a yes button and both handlers do nothing, so it only
                // informs and the scene stays.
                PopupManager.OpenCommonConfirmPopup($"{buyDLCTitle.GetLocalizedString()}", $"{buyDLCdesc.GetLocalizedString()}", "", "", onClickYes: () => { }, onClickNo: () => { }, showYesButton: true, showNoButton: false);
                return;
            }
            
            D.Log($"OnContinueButton: {blueprintKey}, {sectorKey}, {stageSetting}");
            var sceneParam = new SceneLoadParams(blueprintKey, sectorKey, stageSetting);
            MMPersistentSingleton<SceneNavigator>.Instance.LoadScene("Dungeon", sceneParam, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
        }

    }

}
