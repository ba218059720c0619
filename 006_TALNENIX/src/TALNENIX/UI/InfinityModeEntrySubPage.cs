using System;
using TALNENIX.Common;
using TALNENIX.Scenes;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// Entry of the infinity mode. Entering starts loading the infinity dungeon; the page reports
    /// the loading state so its page can stop input until the scene changes.
    /// </summary>
    public class InfinityModeEntrySubPage : BaseSubPage
    {
        [SerializeField] private CanvasGroup canvasGroup;

        public CanvasGroup CanvasGroup => canvasGroup;

        public event Action<bool> OnLoadingStateChanged;

        public override SubPageType Type => SubPageType.InfinityModeEntry;

        /// <summary>
        /// Button handler (scene).
        /// </summary>
        public void OnEnterButtonClicked()
        {
            OnLoadingStateChanged?.Invoke(true);
            MMPersistentSingleton<SceneNavigator>.Instance.LoadScene(SceneNavigatorKey.INFINITY_DUNGEON, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
        }

        public override void OnHide()
        {
            base.OnHide();
            OnLoadingStateChanged?.Invoke(false);
        }
    }
}
