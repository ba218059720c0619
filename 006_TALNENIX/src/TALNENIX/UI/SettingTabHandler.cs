/*
 * Runs the settings tab: sound volumes, resolution, screen mode and language, plus confirm-gated
 * scene changes, quitting and save reset. Directional input callbacks read a Vector2 and act only
 * on a clearly horizontal push, with |x| above 1.5 × |y| and above 0.1. All of them except volume
 * are throttled by cooldowns on unscaled time. Volume and language take effect at once, while
 * resolution and screen mode only change fields and set hasPendingDisplayChanges, which OnDisable
 * applies to the Screen. While the tab is open, the hasPendingChanges flag switches the close
 * button label between the apply and close table entries. OnEnable builds the resolution list and
 * reads current values; OnDisable applies, resets and saves.
 */
using Cysharp.Threading.Tasks;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Scenes;
using Dradaria;
using Dradaria.Extensions;
using MoreMountains.Tools;
using R3;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Tables;
using UnityEngine.UI;
using TALNENIX.UI;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System;

namespace TALNENIX.UI
{
    public class SettingTabHandler : VillageMenuTabHandler
    {
        public Slider BGMSlider;
        public Slider SFXSlider;
        public Slider UISoundSlider;
        /// <summary>
        /// Shows the selected resolution option with its refresh-rate part removed by
        /// SetResolutionText.
        /// </summary>
        public TMP_Text resolutionText;
        public LocalizeStringEvent fullScreenModeText;
        /// <summary>
        /// Its entry is switched between applyTextEntry and closeTextEntry by the hasPendingChanges
        /// subscription. Only the collection name of textTable is used for the table.
        /// </summary>
        public LocalizeStringEvent closeButtonText;

        public LocalizedStringTable textTable;
        public string applyTextEntry;
        public string closeTextEntry;

        public LocalizedString exitGameTitle;
        public LocalizedString exitGameDesc;

        public LocalizedString returnToIntroTitle;
        public LocalizedString returnToIntroDesc;

        public LocalizedString returnToVillageTitle;
        public LocalizedString returnToVillageDesc;

        public LocalizedString restartTitle;
        public LocalizedString restartDesc;

        [SerializeField] private LocalizedString resetSaveDataTitleString;
        [SerializeField] private LocalizedString resetSaveDataDescString;


        /// <summary>
        /// The volume setters raise their UnityEvents only while this is true. UpdateInfo clears it
        /// while it loads slider values, so a setter reached during that refresh raises no change
        /// event.
        /// </summary>
        private bool isInfoUpdated;

        /// <summary>
        /// Index into the locale list from GetAllLocale. It is seeded by UpdateInfo and wraps in
        /// both directions on language clicks.
        /// </summary>
        private int languageIdx;
        private const float languageChangeCooldown = 0.2f;
        private const float volumeChangeStep = 0.01f;
        private const float maxVolumeStepMultiplier = 10f;
        /// <summary>
        /// Each accepted volume input adds 0.5 × Time.deltaTime to the step multiplier, up to 10,
        /// and the multiplier goes back to 1 after a 0.5 s gap. Example: at deltaTime 0.02 one
        /// input raises it from 1 to 1.01, giving a step of 0.01 × 1.01 = 0.0101.
        /// </summary>
        private const float volumeStepAccelerationRate = 0.5f;
        private const float volumeChangeResetTime = 0.5f;
        /// <summary>
        /// Holds strings such as "1920 x 1080 @ 60Hz", or "1920 x 1080" when the refresh rate is 0.
        /// Width and height are read back by splitting on RESOLUTION_SPLITTERS.
        /// </summary>
        private List<string> resolutionOptions;
        private int resolutionIdx;
        private const float resolutionChangeCooldown = 0.2f;
        /// <summary>
        /// Holds only ExclusiveFullScreen or Windowed, because InitializeDisplaySettings and
        /// ToggleFullScreenMode write nothing else.
        /// </summary>
        private FullScreenMode fullscreenMode;
        private const float fullScreenModeChangeCooldown = 0.2f;

        public UnityEvent OnBGMVolumeChanged;
        public UnityEvent OnSFXVolumeChanged;
        public UnityEvent OnUISoundVolumeChanged;
        public UnityEvent OnLanguageChanged;
        public UnityEvent<FullScreenMode> OnFullScreenModeChanged;
        /// <summary>
        /// Raised by ApplyDisplaySettings with the chosen index, and only when display changes are
        /// applied on close.
        /// </summary>
        public UnityEvent<int> OnResolutionChanged;

        private float currentVolumeStepMultiplier = 1f;
        private float lastVolumeChangeTime = -1f;

        public override VillageMenuTabType Type => VillageMenuTabType.Setting;

        /// <summary>
        /// Set true by any resolution, screen-mode, volume or language edit and reset in OnDisable;
        /// it drives only the close button label. hasPendingDisplayChanges tracks display edits
        /// alone, and those are applied on close.
        /// </summary>
        private ReactiveProperty<bool> hasPendingChanges = new ReactiveProperty<bool>(false);
        private IDisposable hasPendingChangesSubscription;
        private bool hasPendingDisplayChanges;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // A ReactiveProperty pushes its current value to a new subscriber, so the label is set
            // at once: to the close entry on a fresh open, since OnDisable leaves the flag false.
            hasPendingChangesSubscription = hasPendingChanges.Subscribe(hasChanges =>
            {
                if (hasChanges)
                {
                    var tableCollectionName = textTable.TableReference.TableCollectionName;
                    var tableEntry = applyTextEntry;
                    D.Log($" tableName: {tableCollectionName}, tableEntry: {tableEntry}");
                    closeButtonText.SetTable(tableCollectionName);
                    closeButtonText.SetEntry(tableEntry);
                }
                else
                {
                    var tableCollectionName = textTable.TableReference.TableCollectionName;
                    var tableEntry = closeTextEntry;
                    closeButtonText.SetTable(tableCollectionName);
                    closeButtonText.SetEntry(tableEntry);
                    D.Log($" tableName: {tableCollectionName}, tableEntry: {tableEntry}");
                }
            });

            InitializeDisplaySettings();

            // Refreshes sliders and languageIdx from the sound and localization managers each time
            // the tab opens.
            UpdateInfo();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Display settings are applied on close only if the resolution or screen mode changed,
            // so opening the tab, or changing only volume or language, never resizes the window.
            if (hasPendingDisplayChanges)
            {
                ApplyDisplaySettings();
            }
            // Cleared even when nothing was applied, so the next open starts without pending
            // display edits.
            hasPendingDisplayChanges = false;

            // Reset while the subscription is still alive, so the button label goes back to the
            // close entry before the subscription is disposed.
            hasPendingChanges.Value = false;

            hasPendingChangesSubscription?.Dispose();
            hasPendingChangesSubscription = null;

            // Sound settings and save data are written on every close, whether or not anything
            // changed.
            MMSoundManager.Instance.SaveSettings();
            TALNENIXSaveLoadManager.Instance.Save();
        }

        private float lastResolutionChangeTime = -1f;
        public void OnResolutionChange(InputAction.CallbackContext context)
        {
            // The cooldown is measured in Time.unscaledTime, so it keeps running while the game is
            // paused with timeScale 0.
            if (Time.unscaledTime - lastResolutionChangeTime < resolutionChangeCooldown)
            {
                return;
            }

            var inputVector = context.ReadValue<Vector2>();

            // Example: input (0.8, 0.5) passes because 0.8 > 0.75 and 0.8 > 0.1, while (0.6, 0.5)
            // is ignored because 0.6 < 0.75. The cooldown timestamp moves only on an accepted
            // push.
            if (Mathf.Abs(inputVector.x) > Mathf.Abs(inputVector.y) * 1.5f &&
                Mathf.Abs(inputVector.x) > 0.1f)
            {
                lastResolutionChangeTime = Time.unscaledTime;
                if (inputVector.x < 0)
                {
                    OnResolutionClickLeft();
                }
                else
                {
                    OnResolutionClickRight();
                }
            }

            // Runs after the cooldown check even when the push was rejected, so the label is
            // rewritten from the current index.
            SetResolutionText(GetResolutionName(resolutionIdx));
        }

        public void OnResolutionClickLeft()
        {
            if (resolutionOptions == null || resolutionOptions.Count == 0)
            {
                return;
            }

            // Wraps backwards. Example: with 5 options, index 0 becomes -1 and then 4.
            resolutionIdx--;
            if (resolutionIdx < 0)
            {
                resolutionIdx = resolutionOptions.Count - 1; // 마지막 인덱스로 순환
            }
            SetResolutionText(GetResolutionName(resolutionIdx));

            // 변경사항 저장 시스템에 위임
            hasPendingDisplayChanges = true;
            // Only the UI text and index change here; the Screen is changed in OnDisable through
            // ApplyDisplaySettings.
            hasPendingChanges.Value = true;
        }

        public void OnResolutionClickRight()
        {
            if (resolutionOptions == null || resolutionOptions.Count == 0)
            {
                return;
            }

            resolutionIdx++;
            if (resolutionIdx >= resolutionOptions.Count)
            {
                resolutionIdx = 0; // 첫 번째 인덱스로 순환
            }
            SetResolutionText(GetResolutionName(resolutionIdx));

            // 변경사항 저장 시스템에 위임
            hasPendingDisplayChanges = true;
            hasPendingChanges.Value = true;
        }

        public void OnFullScreenClickLeft()
        {
            ToggleFullScreenMode();
        }

        public void OnFullScreenClickRight()
        {
            ToggleFullScreenMode();
        }

        /// <summary>
        /// Left and right both call this, since there are only two states. Any full-screen variant
        /// goes to Windowed, and Windowed goes to ExclusiveFullScreen.
        /// </summary>
        private void ToggleFullScreenMode()
        {
            switch ((int)fullscreenMode)
            {
                case (int)FullScreenMode.ExclusiveFullScreen:
                case (int)FullScreenMode.FullScreenWindow:
                case (int)FullScreenMode.MaximizedWindow:
                    fullscreenMode = FullScreenMode.Windowed;
                    break;
                case (int)FullScreenMode.Windowed:
                    fullscreenMode = FullScreenMode.ExclusiveFullScreen;
                    break;
                // Any other mode value falls back to ExclusiveFullScreen after a warning.
                default:
                    D.LogWarning($"SettingTabHandler: 알 수 없는 FullScreenMode - {fullscreenMode}. ExclusiveFullScreen으로 설정합니다.");
                    fullscreenMode = FullScreenMode.ExclusiveFullScreen;
                    break;
            }

            SetFullScreenModeText(fullscreenMode);

            // 변경사항 저장 시스템에 위임
            hasPendingDisplayChanges = true;
            hasPendingChanges.Value = true;
        }

        public void SetResolutionText(string text)
        {
            // Deletes everything from the first '@' to the end. Example: "1920 x 1080 @ 60Hz"
            // becomes "1920 x 1080 " with a trailing space, while "Unknown" is unchanged.
            text = Regex.Replace(text, @"@.*$", "");
            resolutionText.text = text;
        }

        /// <summary>
        /// Starts from the current Screen size, so a missing or out-of-range index or a parse
        /// failure keeps the window size. Splitting "1920 x 1080 @ 60Hz" on " x " and " @ " gives
        /// ["1920", "1080", "60Hz"]; only the first two parts are used, so the refresh rate is not
        /// applied.
        /// </summary>
        private void ApplyDisplaySettings()
        {
            try
            {
                // 해상도 적용
                int width = Screen.width;
                int height = Screen.height;

                if (resolutionOptions != null && resolutionIdx >= 0 && resolutionIdx < resolutionOptions.Count)
                {
                    string[] parts = resolutionOptions[resolutionIdx].Split(RESOLUTION_SPLITTERS, StringSplitOptions.None);
                    if (parts.Length >= 2 && int.TryParse(parts[0], out int w) && int.TryParse(parts[1], out int h))
                    {
                        width = w;
                        height = h;
                    }
                    else
                    {
                        D.LogWarning("SettingTabHandler: 해상도 파싱 실패. 현재 해상도 유지.");
                    }
                }

                // 화면 모드 적용
                bool isFullscreen = fullscreenMode == FullScreenMode.ExclusiveFullScreen;
                Screen.fullScreenMode = fullscreenMode;
                // isFullscreen is true only for ExclusiveFullScreen, the one full-screen value
                // fullscreenMode can hold.
                Screen.SetResolution(width, height, isFullscreen);

                // 외부 이벤트 발생
                OnResolutionChanged?.Invoke(resolutionIdx);
                OnFullScreenModeChanged?.Invoke(fullscreenMode);

                D.Log($"SettingTabHandler: 디스플레이 설정 적용 완료 - {width}x{height}, {fullscreenMode}");
            }
            catch (System.Exception e)
            {
                D.LogError($"SettingTabHandler: 디스플레이 설정 적용 실패 - {e.Message}");
            }
        }

        public string GetResolutionName(int idx)
        {
            // Returns "Unknown" when the list is missing or idx is out of range.
            if (resolutionOptions != null && idx >= 0 && idx < resolutionOptions.Count)
            {
                return resolutionOptions[idx];
            }
            return "Unknown";
        }

        private float lastFullScreenModeChangeTime = -1f;
        /// <summary>
        /// Same throttling and horizontal test as OnResolutionChange. It does not refresh text
        /// itself, because ToggleFullScreenMode does that.
        /// </summary>
        public void OnFullScreenModeChange(InputAction.CallbackContext context)
        {
            if (Time.unscaledTime - lastFullScreenModeChangeTime < fullScreenModeChangeCooldown)
            {
                return;
            }

            var inputVector = context.ReadValue<Vector2>();

            if (Mathf.Abs(inputVector.x) > Mathf.Abs(inputVector.y) * 1.5f && Mathf.Abs(inputVector.x) > 0.1f)
            {
                lastFullScreenModeChangeTime = Time.unscaledTime;
                if (inputVector.x < 0)
                {
                    OnFullScreenClickLeft();
                }
                else
                {
                    OnFullScreenClickRight();
                }
            }
        }

        public void SetFullScreenModeText(FullScreenMode fullScreenMode)
        {
            // Only the two modes fullscreenMode can hold have labels; any other value leaves the
            // text as it is.
            if (fullScreenMode == FullScreenMode.ExclusiveFullScreen)
            {
                fullScreenModeText.SetEntry("세팅.전체모드");
            }
            else if (fullScreenMode == FullScreenMode.Windowed)
            {
                fullScreenModeText.SetEntry("세팅.창모드");
            }
        }

        /// <summary>
        /// Volume input has no cooldown; instead the step grows while input keeps arriving. The new
        /// value is computed from the slider's current value and passed to the given setter, which
        /// writes the slider and the sound manager.
        /// </summary>
        public void OnVolumeChange(InputAction.CallbackContext context, float currentSliderValue, System.Action<float> onVolumeChanged)
        {
            var inputVector = context.ReadValue<Vector2>();

            if ((Mathf.Abs(inputVector.x) > Mathf.Abs(inputVector.y) * 1.5f) &&
                Mathf.Abs(inputVector.x) > 0.1f)
            {
                float currentTime = Time.unscaledTime;

                // A gap longer than volumeChangeResetTime starts acceleration over from the base
                // step.
                if (currentTime - lastVolumeChangeTime > volumeChangeResetTime)
                {
                    currentVolumeStepMultiplier = 1f;
                }

                // The multiplier grows with Time.deltaTime, which is scaled time, while the gap
                // check above uses unscaled time.
                currentVolumeStepMultiplier = Mathf.Min(maxVolumeStepMultiplier,
                    currentVolumeStepMultiplier + volumeStepAccelerationRate * Time.deltaTime);

                lastVolumeChangeTime = currentTime;

                float actualStep = volumeChangeStep * currentVolumeStepMultiplier;

                if (inputVector.x < 0)
                {
                    float newValue = currentSliderValue - actualStep;
                    onVolumeChanged?.Invoke(newValue);
                }
                else
                {
                    float newValue = currentSliderValue + actualStep;
                    onVolumeChanged?.Invoke(newValue);
                }

                // 볼륨 설정 변경사항을 저장 시스템에 위임
                hasPendingChanges.Value = true;
            }
        }

        public void OnBGMVolumeChange(InputAction.CallbackContext context)
        {
            OnVolumeChange(context, BGMSlider.value, SetBGMVolume);
        }

        /// <summary>
        /// Called directly by volume input; it updates the slider and the music track volume. The
        /// change event fires only after UpdateInfo has finished.
        /// </summary>
        public void SetBGMVolume(float value)
        {
            BGMSlider.value = value;
            MMSoundManager.Instance.SetVolumeMusic(value);

            // 변경사항 저장 시스템에 위임
            if (isInfoUpdated)
            {
                OnBGMVolumeChanged.Invoke();
            }
        }

        public void OnSFXVolumeChange(InputAction.CallbackContext context)
        {
            OnVolumeChange(context, SFXSlider.value, SetSFXVolume);
        }

        public void SetSFXVolume(float value)
        {
            SFXSlider.value = value;
            MMSoundManager.Instance.SetVolumeSfx(value);

            // 변경사항 저장 시스템에 위임
            if (isInfoUpdated)
            {
                OnSFXVolumeChanged.Invoke();
            }
        }

        public void OnUISoundVolumeChange(InputAction.CallbackContext context)
        {
            OnVolumeChange(context, UISoundSlider.value, SetUISoundVolume);
        }

        public void SetUISoundVolume(float value)
        {
            UISoundSlider.value = value;
            MMSoundManager.Instance.SetVolumeUI(value);

            // 변경사항 저장 시스템에 위임
            if (isInfoUpdated)
            {
                OnUISoundVolumeChanged.Invoke();
            }
        }

        /// <summary>
        /// On confirm, the intro scene load is started and the infinity dungeon cache entry is
        /// removed; cancel does nothing.
        /// </summary>
        public void OnReturnToIntro()
        {
            PopupManager.OpenCommonConfirmPopup(
                returnToIntroTitle.GetLocalizedString(),
                returnToIntroDesc.GetLocalizedString(),
                onConfirm: () =>
                {
                    SceneNavigator.Instance.LoadScene(SceneNavigatorKey.INTRO, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
                    TALNENIXSaveLoadManager.Instance.LocalStorage.Remove(LocalSaveKey.INFINITY_DUNGEON_CACHE);
                },
                onCancel: () =>
                {
                });
        }

        /// <summary>
        /// On confirm, the infinity dungeon cache entry is removed first. Then, if there is a
        /// DungeonManager and current stage info, the current scene is reloaded with
        /// SceneLoadParams built from its map, stage and stage setting. Otherwise it returns with
        /// the cache already removed and no reload.
        /// </summary>
        public void OnClickRestart()
        {
            PopupManager.OpenCommonConfirmPopup(
                restartTitle.GetLocalizedString(),
                restartDesc.GetLocalizedString(),
                onConfirm: () =>
                {
                    TALNENIXSaveLoadManager.Instance.LocalStorage.Remove(LocalSaveKey.INFINITY_DUNGEON_CACHE);
                    DungeonManager DungeonManager = MMSingleton<DungeonManager>.Instance;
                    if (DungeonManager == null)
                        return;
                  
                    if (!DungeonManager.TryGetCurrentStageInfo(out var map, out var stage, out var stageSetting))
                        return;
                    
                    var param = new SceneLoadParams(map, stage, stageSetting);
                  
                    var currentScene = SceneNavigator.Instance.currentScene;
                    SceneNavigator.Instance.LoadScene(currentScene, param, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
                },
            onCancel: () =>
            {
            });
        }

        public void OnReturnToVillage()
        {
            PopupManager.OpenCommonConfirmPopup(
                returnToVillageTitle.GetLocalizedString(),
                returnToVillageDesc.GetLocalizedString(),
                onConfirm: () =>
                {
                    SceneNavigator.Instance.LoadScene(SceneNavigatorKey.VILLAGE, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
                    TALNENIXSaveLoadManager.Instance.LocalStorage.Remove(LocalSaveKey.INFINITY_DUNGEON_CACHE);
                },
                onCancel: () =>
                {
                });
        }

        /// <summary>
        /// Opens the credits scene at once, without a confirmation popup.
        /// </summary>
        public void OnClickCredits()
        {
            SceneNavigator.Instance.LoadScene(SceneNavigatorKey.CREDITS, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
        }

        public void OnClickExitGame()
        {
            PopupManager.OpenCommonConfirmPopup(
                exitGameTitle.GetLocalizedString(),
                exitGameDesc.GetLocalizedString(),
                onConfirm: () =>
                {
                    Application.Quit();
                },
                onCancel: () =>
                {

                });

        }

        private float lastLanguageChangeTime = -1f;
        /// <summary>
        /// Same cooldown and horizontal test as the resolution and screen-mode inputs.
        /// </summary>
        public void OnLanguageChange(InputAction.CallbackContext context)
        {
            if (Time.unscaledTime - lastLanguageChangeTime < languageChangeCooldown)
            {
                return;
            }

            var inputVector = context.ReadValue<Vector2>();

            if (Mathf.Abs(inputVector.x) > Mathf.Abs(inputVector.y) * 1.5f && Mathf.Abs(inputVector.x) > 0.1f)
            {
                lastLanguageChangeTime = Time.unscaledTime;
                if (inputVector.x < 0)
                {
                    OnLanguageClickLeft();
                }
                else
                {
                    OnLanguageClickRight();
                }
            }
        }

        public void OnLanguageClickLeft()
        {
            var localeList = TALNENIXLocalizationManager.Instance.GetAllLocale();
            languageIdx--;
            if (languageIdx < 0)
            {
                // Wraps to the last available locale.
                languageIdx = localeList.Count - 1;
            }
            // Saved, so the choice is restored at the next start.
            TALNENIXLocalizationManager.Instance.SetLanguage(localeList[languageIdx], true);

            // 변경사항 저장 시스템에 위임
            hasPendingChanges.Value = true;

            // Raised on every language click, unlike the volume events, which wait for
            // isInfoUpdated.
            OnLanguageChanged.Invoke();
        }

        public void OnLanguageClickRight()
        {
            var localeList = TALNENIXLocalizationManager.Instance.GetAllLocale();
            // Wraps forwards. Example: with 3 locales, index 2 becomes 3 and then 0.
            languageIdx++;
            if (languageIdx >= localeList.Count)
            {
                languageIdx = 0;
            }
            TALNENIXLocalizationManager.Instance.SetLanguage(localeList[languageIdx], true);

            // 변경사항 저장 시스템에 위임
            hasPendingChanges.Value = true;

            OnLanguageChanged.Invoke();
        }

        /// <summary>
        /// On confirm, all save data is cleared through TALNENIXSaveLoadManager and the intro scene
        /// is loaded; cancel does nothing.
        /// </summary>
        public void OnClickResetSaveData()
        {
            PopupManager.OpenCommonConfirmPopup(
                resetSaveDataTitleString.GetLocalizedString(),
                resetSaveDataDescString.GetLocalizedString(),
                "",
                "",
                () =>
                {
                    TALNENIXSaveLoadManager.Instance.Clear();
                    SceneNavigator.Instance.LoadScene(SceneNavigatorKey.INTRO, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
                },
                () =>
                {
                },
                false);
        }


        #region 초기화 및 검증 메서드들

        /// <summary>
        /// 디스플레이 설정 초기화
        /// </summary>
        private void InitializeDisplaySettings()
        {
            // The list is reused and cleared so reopening the tab does not keep stale entries.
            if (resolutionOptions == null)
            {
                resolutionOptions = new List<string>();
            }
            else
            {
                resolutionOptions.Clear();
            }

            Resolution[] resolutions = Screen.resolutions;
            if (resolutions != null && resolutions.Length > 0)
            {
                // 지원되는 해상도 추가
                foreach (var resolution in resolutions)
                {
                    string resolutionString = $"{resolution.width} x {resolution.height}";
                    // The rate becomes part of the string only when it is positive. Sizes that
                    // differ only in rate stay separate entries, and exact repeats are dropped by
                    // the Contains check.
                    if (resolution.refreshRateRatio.value > 0)
                    {
                        resolutionString += $" @ {resolution.refreshRateRatio.value}Hz";
                    }

                    if (!resolutionOptions.Contains(resolutionString))
                    {
                        resolutionOptions.Add(resolutionString);
                    }
                }

                D.Log($"SettingTabHandler: {resolutionOptions.Count}개의 해상도 옵션 초기화 완료");
            }
            else
            {
                // When the platform reports no resolutions, the fixed DEFAULT_RESOLUTIONS list is
                // used instead.
                D.LogWarning("SettingTabHandler: 사용 가능한 해상도를 찾을 수 없습니다. 기본값 사용");
                AddDefaultResolutionOptions();
            }

            // 현재 화면 모드로 fullscreenMode 설정
            var currentScreenMode = Screen.fullScreenMode;
            // Borderless and maximized windows count as full screen here, so the tab shows them as
            // full screen and the first toggle goes to Windowed.
            bool isCurrentlyFullscreen = (currentScreenMode == FullScreenMode.ExclusiveFullScreen ||
                                        currentScreenMode == FullScreenMode.FullScreenWindow ||
                                        currentScreenMode == FullScreenMode.MaximizedWindow);

            fullscreenMode = isCurrentlyFullscreen ? FullScreenMode.ExclusiveFullScreen : FullScreenMode.Windowed;

            D.Log($"SettingTabHandler: 현재 화면 모드로 초기화 - {fullscreenMode} (Screen.fullScreen: {Screen.fullScreen}, Screen.fullScreenMode: {currentScreenMode})");

            if (resolutionOptions.Count > 0)
            {
                // Selects the option nearest the current window size, because the current size may
                // not match any option exactly.
                resolutionIdx = FindClosestResolutionIndex(Screen.width, Screen.height);
                D.Log($"SettingTabHandler: 현재 해상도 기준 초기화 - {resolutionOptions[resolutionIdx]}");
            }

            // UI 텍스트 업데이트
            SetResolutionText(GetResolutionName(resolutionIdx));
            // Labels are set from the rebuilt state, so the tab opens showing the current display
            // settings.
            SetFullScreenModeText(fullscreenMode);
        }

        /// <summary>
        /// 기본 해상도 옵션 추가
        /// </summary>
        private void AddDefaultResolutionOptions()
        {
            if (resolutionOptions == null)
            {
                resolutionOptions = new List<string>();
            }
            else
            {
                resolutionOptions.Clear();
            }

            resolutionOptions.AddRange(DEFAULT_RESOLUTIONS);
            D.Log("SettingTabHandler: 기본 해상도 옵션들로 초기화 완료");
        }

        /// <summary>
        /// 현재 해상도와 가장 가까운 인덱스 찾기
        /// </summary>
        private int FindClosestResolutionIndex(int targetWidth, int targetHeight)
        {
            // The score is |Δwidth| + |Δheight|. Example: for a 1920 x 1080 target, "1600 x 900 @
            // 60Hz" scores 320 + 180 = 500 and "1920 x 1080 @ 60Hz" scores 0. Ties keep the
            // earlier index because the comparison is strict, entries that fail to parse are
            // skipped, and index 0 is returned if none parse.
            int bestIdx = 0;
            int bestScore = int.MaxValue;

            for (int i = 0; i < resolutionOptions.Count; i++)
            {
                var parts = resolutionOptions[i].Split(RESOLUTION_SPLITTERS, StringSplitOptions.None);
                if (parts.Length >= 2 &&
                    int.TryParse(parts[0], out int width) &&
                    int.TryParse(parts[1], out int height))
                {
                    int score = Mathf.Abs(targetWidth - width) + Mathf.Abs(targetHeight - height);
                    if (score < bestScore)
                    {
                        bestScore = score;
                        bestIdx = i;
                    }
                }
            }

            return bestIdx;
        }


        #endregion

        private void UpdateInfo()
        {
            // Cleared before the slider writes, so a volume setter reached through them does not
            // raise change events during this load.
            isInfoUpdated = false;
            BGMSlider.value = MMSoundManager.Instance.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Music);
            SFXSlider.value = MMSoundManager.Instance.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Sfx);
            UISoundSlider.value = MMSoundManager.Instance.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.UI);

            // Keeps the language arrows starting from the active locale.
            languageIdx = TALNENIXLocalizationManager.Instance.GetLocaleIndex();
            isInfoUpdated = true;
        }

        /// <summary>
        /// 해상도 구분자 상수
        /// </summary>
        private static readonly string[] RESOLUTION_SPLITTERS = { " x ", " @ " };

        /// <summary>
        /// 기본 해상도 목록
        /// </summary>
        private static readonly string[] DEFAULT_RESOLUTIONS =
        {
            "1920 x 1080 @ 60Hz",
            "1600 x 900 @ 60Hz",
            "1366 x 768 @ 60Hz",
            "1280 x 720 @ 60Hz",
            "1024 x 768 @ 60Hz",
            "800 x 600 @ 60Hz"
        };
    }
}
