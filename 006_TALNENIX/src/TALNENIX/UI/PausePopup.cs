/*
 * Ties the pause popup to GameManager's pause state: opening pauses with the pause-menu method and
 * closing unpauses it. Open does nothing while the game is already paused, so the popup does not
 * open over an existing pause. The exit action unpauses, then returns to the village scene from
 * any other scene, or quits the application when already in the village.
 */
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    using TALNENIX.Scenes;

    public class PausePopup : BasePopup
    {
        public override void Open()
        {
            if(MMPersistentSingleton<GameManager>.Instance.Paused)
            {
                return;
            }
            base.Open();
            Pause();
        }
        public override void Close()
        {
            base.Close();
            UnPause();
        }

        private void Pause()
        {
            // Not a toggle: the base Open may already have paused play.
            MMPersistentSingleton<GameManager>.Instance.Pause(PauseMethods.PauseMenu, false);
        }

        private void UnPause()
        {
            MMPersistentSingleton<GameManager>.Instance.UnPause(PauseMethods.PauseMenu);
        }

        private void ExitGame()
        {
            Application.Quit();
        }

        private void ReturnToVillage()
        {
            // Switch to Loading Screen to ensure proper transition
            MMPersistentSingleton<SceneNavigator>.Instance.LoadScene(SceneNavigatorKey.VILLAGE, MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
        }

        private void FreeSounds()
        {
        }

        public virtual void OnExitGame()
        {
            // Unpauses directly because Close is not called on this path.
            MMPersistentSingleton<GameManager>.Instance.UnPause(PauseMethods.PauseMenu);
            FreeSounds();
            if (MMPersistentSingleton<SceneNavigator>.Instance.currentScene != SceneNavigatorKey.VILLAGE)
            {
                ReturnToVillage();
            }
            else
            {
                ExitGame();
            }
        }
    }

}
