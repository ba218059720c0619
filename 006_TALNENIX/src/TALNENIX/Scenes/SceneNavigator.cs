using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.World;
using TALNENIX.Model;
using DG.Tweening;
using Dradaria;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TALNENIX.Scenes
{
    /// <summary>
    /// Defaults are empty ids, a null setting and no page or popup. The other constructors chain to
    /// this one, so any field they leave unset keeps these values.
    /// </summary>
    public class SceneLoadParams
    {
        public string dungeonTreeId;
        public string stageId;
        public StageSetting stageSetting;
        public PageType PageType;
        public PopupType PopupType;

        public SceneLoadParams()
        {
            this.dungeonTreeId = "";
            this.stageId = "";
            this.stageSetting = null;
            this.PageType = PageType.None;
            this.PopupType = PopupType.None;
        }

        public SceneLoadParams(PageType pageType) : this()
        {
            PageType = pageType;
        }

        public SceneLoadParams(string dungeonTreeId, string stageId, StageSetting stageSetting) : this()
        {
            this.dungeonTreeId = dungeonTreeId;
            this.stageId = stageId;
            this.stageSetting = stageSetting;
        }
    }
    public class SceneNavigator : MMPersistentSingleton<SceneNavigator>
    {
        /// <summary>
        /// One-shot: it is cleared after it fires for the awaited scene, so subscribers must
        /// register again for each load.
        /// </summary>
        public static Action onSceneLoadedEvent = null;

        public SceneLoadParams param = new();
        public string currentScene = "";

        /// <summary>
        /// False from the moment LoadScene starts until the awaited scene finishes loading.
        /// </summary>
        public bool isSceneLoaded = true;

        public bool IsVillage
        {
            get { return SceneManager.GetActiveScene().name == global::TALNENIX.Scenes.SceneNavigatorKey.VILLAGE; }
        }

        public bool IsDungeon
        {
            get { return SceneManager.GetActiveScene().name == global::TALNENIX.Scenes.SceneNavigatorKey.DUNGEON; }
        }

        protected void OnEnable()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        protected void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        /// <summary>
        /// This runs for every scene load, including any intermediate loading scene, so saving,
        /// sound freeing and asset unloading can happen more than once per navigation.
        /// </summary>
        protected virtual void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            TALNENIXSaveLoadManager.Instance.Save(false);
            FreeAllSoundsButPersitent();
            Resources.UnloadUnusedAssets();
            // This compares the loaded scene, so the callbacks and the loaded flag fire once the
            // requested scene has loaded, whether or not it is active yet.
            if (scene.name == currentScene)
            {
                onSceneLoadedEvent?.Invoke();
                isSceneLoaded = true;
                MMDebug.DebugLogTime("OnSceneLoaded: " + currentScene);
                onSceneLoadedEvent = null;
            }
        }

        public void BackToVillage(SceneLoadParams param = null,
            MMLoadScene.LoadingSceneModes mode = MMLoadScene.LoadingSceneModes.MMSceneLoadingManager)
        {
            if (param == null)
            {
                param = new();
            }

            // Page and popup are reset on the caller's own object, even if the caller set them.
            param.PageType = PageType.None;
            param.PopupType = PopupType.None;
            LoadScene(global::TALNENIX.Scenes.SceneNavigatorKey.VILLAGE, param, mode);
        }

        public void LoadScene(string sceneToLoad, MMLoadScene.LoadingSceneModes mode = MMLoadScene.LoadingSceneModes.MMSceneLoadingManager)
        {
            SceneLoadParams param = new SceneLoadParams();

            LoadScene(sceneToLoad, param, mode);
        }

        public void LoadScene(string sceneToLoad, SceneLoadParams param,
            MMLoadScene.LoadingSceneModes mode = MMLoadScene.LoadingSceneModes.MMSceneLoadingManager)
        {
            // The order matters. Unpause, kill tweens and free sounds before the old scene goes
            // away, and set currentScene before loading so OnSceneLoaded can recognise the target.
            isSceneLoaded = false;
            MMPersistentSingleton<GameManager>.Instance.UnPause();
            
            // Passing false kills tweens without completing them, so their end values and
            // completion callbacks are not applied.
            DOTween.KillAll(false);
            FreeAllSoundsButPersitent();
            currentScene = sceneToLoad;
            this.param = param;
            // Any other mode loads nothing and leaves isSceneLoaded false.
            switch (mode)
            {
                case MMLoadScene.LoadingSceneModes.SceneManager:
                    SceneManager.LoadScene(sceneToLoad);
                    break;
                case MMLoadScene.LoadingSceneModes.MMSceneLoadingManager:
                    MMSceneLoadingManager.LoadScene(sceneToLoad);
                    break;
                case MMLoadScene.LoadingSceneModes.MMAdditiveSceneLoading:
                    MMAdditiveSceneLoadingManager.LoadScene(sceneToLoad, "MMAdditiveLoadingScreen");
                    break;
            }
        }

        public void FreeAllSoundsButPersitent()
        {
            D.Log("FreeAllSoundsButPersitent");
            // Sounds marked persistent keep playing across scenes.
            MMPersistentSingleton<MMSoundManager>.Instance.FreeAllSoundsButPersistent();
        }
    }

    /// <summary>
    /// Class holding references to all the scene names.
    /// Prevents from using strings when calling methods in the LevelManager.
    /// </summary>
    public sealed class SceneNavigatorKey
    {
        /// 앱 초기 로딩 및 타이틀 대기 화면. 모든 초기화가 완료되면 Intro 씬으로 이동합니다.
        public static readonly string BOOTSTRAP = "Bootstrap";

        /// 게임의 초기 시작 연출(인트로 컷신) 화면.
        public static readonly string INTRO = "Intro";

        /// 마을(허브) 씬. 던전 진입 전 이동하는 중심 공간이며, 메인 메뉴와 연동됩니다.
        public static readonly string VILLAGE = "Village";

        /// 초기 플레이어를 위한 튜토리얼 전용 던전 씬.
        public static readonly string TUTORIAL = "Tutorial";

        /// 메인 메뉴에서 진입하는 실제 게임 콘텐츠(맵 탐색, 전투)가 이루어지는 곳.
        public static readonly string DUNGEON = "Dungeon";

        /// 어드벤쳐 모드를 진행할 맵 씬. 전투가 발생하면 AdventureModeDungeon 씬으로 이동합니다.
        public static readonly string ADVENTURE_MODE_MAP = "AdventureModeMap";

        /// 무한 던전(무한 모드)의 게임플레이 공간.
        public static readonly string INFINITY_DUNGEON = "InfinityDungeon";

        /// 어드벤쳐 모드의 전투가 진행되는 던전 씬.
        public static readonly string ADVENTURE_MODE_DUNGEON = "AdventureModeDungeon";

        /// 엔딩 크레딧 화면.
        public static readonly string ENDING = "Ending";

        /// 제작진 명단(크레딧) 씬.
        public static readonly string CREDITS = "Credits";
    }
}
