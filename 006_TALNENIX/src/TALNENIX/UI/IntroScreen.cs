using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Dradaria;
using Dradaria.Inputs;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using Plugins;
using R3;
using R3.Triggers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using URandom = UnityEngine.Random;

using TALNENIX.Manager;
using TALNENIX.Common;
using TALNENIX.Scenes;
using TALNENIX.Model;

namespace TALNENIX.UI
{
    public class IntroScreen : UnityEngine.MonoBehaviour
    {
        [SerializeField] CanvasGroup canvasGroup = null;

        /// the duration of the fade from black at the start of the level
        [Tooltip("the duration of the fade from black at the start of the level")]
        public float FadeInDuration = 1f;
        /// the duration of the fade to black at the end of the level
        [Tooltip("the duration of the fade to black at the end of the level")]
        public float FadeOutDuration = 1f;
        /// the tween type to use to fade the startscreen in and out 
        [Tooltip("the tween type to use to fade the startscreen in and out ")]
        public MMTweenType Tween = new(MMTween.MMTweenCurve.EaseInOutCubic);
        /// the level to load after the intro screen
        [Tooltip("the level to load after the intro screen")]
        public string NextLevel;
        public TutorialData tutorialToCheck;

        // the music to play as the player enters the game
        public AudioClip introMusic;

        public Button NewButton;
        public Button ContinueButton;
        public Button SettingButton;
        public Button QuitButton;

        public GameObject TitleContainer;
        public GameObject SelectButtonContainer;
        public VideoPlayer VideoPlayer;
        public bool IsVideoPlayerOnStart;
        public float VideoPlayerIdleSeconds = 30;
        private bool _isLoadingGameData;
        private bool _sceneLoading;



        /// <summary>
        /// Runs before Start, so the HUD is hidden and the fade from black begins before any async
        /// loading.
        /// </summary>
        private void Awake()
        {
            GUIManager.Instance.SetHUDActive(false);

            MMFadeOutEvent.Trigger(FadeInDuration, Tween);

            // Hooked before anything can request a quit, so OnWantToQuit sees every quit attempt.
            Application.wantsToQuit += OnWantToQuit;
        }

        void Start()
        {
            Initialize();
        }

        /// <summary>
        /// async void: an exception thrown after an await is not returned to any caller.
        /// </summary>
        async void Initialize()
        {
            TitleContainer.SetActive(true);
            SelectButtonContainer.SetActive(false);

            InputDeviceManager.Instance.ForceControlSchemeForIntro();

            // Buttons stay locked until save data has loaded and UpdateIntroState decides which
            // buttons exist.
            NewButton.interactable = false;
            ContinueButton.interactable = false;
            SettingButton.interactable = false;
            QuitButton.interactable = false;

            _sceneLoading = false;
            _isLoadingGameData = true;

            PluginManager.Instance.Init();
            TALNENIXSaveLoadManager.Instance.Init(); // localStorageが初期化される
            // Storage must be mounted before loading, and loading must finish before localization
            // and the managers that read saved data.
            await TALNENIXSaveLoadManager.Instance.MountAsync();
            await TALNENIXSaveLoadManager.Instance.LoadData();
            TALNENIXLocalizationManager.Instance.Init(); // Localize向けの設定が走る

            MMSoundManager.Instance.LoadSettings();
            if (introMusic != null)
            {
                MMSoundManagerSoundPlayEvent.Trigger(introMusic, MMSoundManager.MMSoundManagerTracks.Music, this.transform.position);
            }

            AchievementManager.Instance.Init();
            SkillManager.Instance.Init();
            HeroAbilityManager.Instance.Init();
            // Clears _isLoadingGameData, which lets the idle timer and the game buttons act.
            UpdateIntroState();

            // Debounce fires only after VideoPlayerIdleSeconds pass with no new selection or
            // manual pulse, so each selection restarts the idle countdown.
            var idleTimeSubject = new Subject<Unit>();
            // 1. どちらかのイベントが発生したらidleTimeSubjectを発行
            idleTimeSubject
                .Merge(
                    EventSystemSelecterManager
                        .Instance
                        .Selected
                        .Select(_ => Unit.Default)
                )
                .Debounce(TimeSpan.FromSeconds(VideoPlayerIdleSeconds))
                .Subscribe(_ =>
                {
                    // The video starts only when idle on the bare title: not while loading,
                    // changing scene, or with a popup or page open.
                    if (_isLoadingGameData) return;
                    if (_sceneLoading) return;
                    if (PopupManager.IsAnyOpen()) return;
                    if (PageContainer.HasInstance
                        && PageContainer.Instance.IsAnyOpen())
                    {
                        return;
                    }
                    if (!VideoPlayer.isPlaying)
                    {
                        OnVideoPlayerOn();
                    }
                })
                .AddTo(this);

            //Initを走らせる
            idleTimeSubject.OnNext(Unit.Default);

            if (IsVideoPlayerOnStart)
            {
                OnVideoPlayerOn();
            }
        }

        private void UpdateIntroState()
        {
            var isHasPlayerData = TALNENIXSaveLoadManager.Instance.LocalStorage.Has(LocalSaveKey.PLAYER_CACHE);

            NewButton.interactable = true;
            ContinueButton.interactable = true;
            SettingButton.interactable = true;
            QuitButton.interactable = true;
            SelectButtonContainer.SetActive(true);

            // Only one of New or Continue is shown, chosen by whether a cached player save exists,
            // and it receives focus.
            if (!isHasPlayerData)
            {
                EventSystemSelecterManager.Instance.Select(NewButton.gameObject);
                ContinueButton.gameObject.SetActive(false);
                NewButton.gameObject.SetActive(true);
            }
            else
            {
                EventSystemSelecterManager.Instance.Select(ContinueButton.gameObject);
                ContinueButton.gameObject.SetActive(true);
                NewButton.gameObject.SetActive(false);
            }

            _isLoadingGameData = false;
        }

        void LoadNextScene()
        {
            MMFadeInEvent.Trigger(FadeOutDuration, Tween);

            // Reads the runtime clone, so tutorial progress loaded this session decides the route,
            // not the asset.
            var runtimeTutorial = tutorialToCheck.runtimeClone as TutorialData;
            D.Log($"runtimeTutorial.isComplete : {runtimeTutorial.isComplete}");

            if (runtimeTutorial.isComplete)
            {
                StartCoroutine(LoadFirstLevel());
            }
            else
            {
                StartCoroutine(LoadTutorialLevel());
            }

        }

        protected virtual IEnumerator LoadFirstLevel()
        {
            // Guards against both routes or a repeated call starting a second scene load.
            if (_sceneLoading) yield break;
            _sceneLoading = true;

            // Waits out the fade to black started in LoadNextScene before switching scenes.
            yield return new WaitForSeconds(FadeOutDuration);
            SceneNavigator.Instance.LoadScene(NextLevel, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);

            _isLoadingGameData = false;
        }


        private IEnumerator LoadTutorialLevel()
        {
            if (_sceneLoading) yield break;
            _sceneLoading = true;

            yield return new WaitForSeconds(FadeOutDuration);
            SceneNavigator.Instance.LoadScene(SceneNavigatorKey.TUTORIAL, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
            _isLoadingGameData = false;
        }

        void StartGameProcess(bool isNewGame)
        {
            // Ignored until initial loading ends and once a scene load has begun.
            if (_isLoadingGameData) return;
            if (_sceneLoading) return;

            {
                // The clicked button stays interactable; all others are locked while data loads.
                if (isNewGame)
                {
                    ContinueButton.interactable = false;
                }
                else
                {
                    NewButton.interactable = false;
                }
                SettingButton.interactable = false;
                QuitButton.interactable = false;

                // Scene change happens only on a successful load; on failure the locked buttons
                // stay as they are.
                TALNENIXSaveLoadManager.Instance.LoadData(isNewGame: isNewGame, onSuccess: () =>
                {
                    LoadNextScene();
                }).Forget();

            }
        }

        public void OnNewButtonClick()
        {
            // While the attract video plays, clicks are swallowed, presumably so input only
            // dismisses the video.
            if (VideoPlayer.isPlaying) return;

            StartGameProcess(true);
        }

        public void OnContinueButtonClick()
        {
            if (VideoPlayer.isPlaying) return;

            StartGameProcess(false);
        }

        public void OnSettingButtonClick()
        {
            if (VideoPlayer.isPlaying) return;

            PageContainer.Instance.ShowPage(PageType.IntroMenuPage);
        }

        public void OnVideoPlayerOn()
        {
            VideoPlayer.gameObject.SetActive(true);
            // Matches the video's audio to the music track volume, then pauses game sounds so both
            // do not play at once.
            VideoPlayer.SetDirectAudioVolume(0, MMSoundManager.Instance.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Music));
            VideoPlayer.Play();
            MMSoundManager.Instance.PauseAllSounds();
        }

        public void OnVideoPlayerOff()
        {
            VideoPlayer.gameObject.SetActive(false);
            VideoPlayer.Stop();
            MMSoundManager.Instance.PlayAllSounds();
        }

        public void OnQuitButtonClick()
        {
            Application.Quit();
        }

        private bool OnWantToQuit()
        {
            // Unsubscribes first, so the Quit call inside does not re-enter this handler.
            Application.wantsToQuit -= OnWantToQuit;
            try
            {
                Application.Quit();
            }
            catch (Exception e)
            {
                D.LogError(e);
            }
            // Returning true lets the quit proceed.
            return true;
        }
    }
}
