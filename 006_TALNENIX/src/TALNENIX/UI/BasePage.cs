/*
 * Full-screen UI pages derive from this base. Show and Close toggle the GameObject and an open
 * flag, then call the OnShow and OnClose hooks that subclasses extend. Showing first asks
 * PageContainer and PopupManager to close what they hold, then pauses the game through
 * GameManager. Closing saves through the save manager and then unpauses. Both pause and unpause
 * are skipped while a page or popup is still reported open, or while a LevelManager exists with no
 * players.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.UI
{
    public class BasePage : MonoBehaviour
    {
        /// <summary>
        /// Guards Show and Close so their side effects run once per open and once per close.
        /// Subclasses that add subscriptions in OnShow and remove them in OnClose depend on this
        /// pairing.
        /// </summary>
        protected bool isOpen = false;
        public virtual PageType Type { get; }
        public bool IsOpen => isOpen;

        public virtual void Show()
        {
            if (IsOpen)
            {
                return;
            }

            MMSingleton<PageContainer>.Instance.CloseAll(Type);
            PopupManager.CloseAllPopup(PopupType.None);
            
            // The flag is set before activation, so OnEnable handlers on the page, such as
            // BattleLobbyPage's, already see IsOpen as true.
            isOpen = true;
            gameObject.SetActive(true);
            OnShow();
        }

        public virtual void Close()
        {
            if (!IsOpen) return;

            isOpen = false;
            gameObject.SetActive(false);

            OnClose();
        }

        protected virtual void OnShow()
        {
            Dradaria.D.Log($"OnShow: {Type}");
            
            PauseGame();
        }

        protected virtual void OnClose()
        {
            Dradaria.D.Log($"OnClose: {Type}");
            
            // A save is written on every close of any page, before the game is unpaused.
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.Save(false);
            UnPauseGame();
        }

        private void PauseGame()
        {
            if (MMSingleton<PageContainer>.HasInstance && MMSingleton<PageContainer>.Instance.IsAnyOpen(Type))
            {
                return;
            }

            if (MMSingleton<PopupManager>.HasInstance && PopupManager.IsAnyOpen(PopupType.None))
            {
                return;
            }

            // If there is no LevelManager, the pause still goes ahead. If there is one, a null or
            // empty player list skips it.
            if (MMSingleton<LevelManager>.HasInstance)
            {
                if (MMSingleton<LevelManager>.Instance.Players == null
                    || MMSingleton<LevelManager>.Instance.Players.Count < 1)
                {
                    return;
                }
            }

            MMPersistentSingleton<GameManager>.Instance.Pause(PauseMethods.PauseMenu, false);
            Dradaria.D.Log("Page PauseGame");
        }

        private void UnPauseGame()
        {
            // Uses the same guards as PauseGame, so a page closing while another page or popup is
            // reported open leaves the game paused.
            if (MMSingleton<PageContainer>.HasInstance && MMSingleton<PageContainer>.Instance.IsAnyOpen(Type))
            {
                return;
            }

            if (MMSingleton<PopupManager>.HasInstance && PopupManager.IsAnyOpen(PopupType.None))
            {
                return;
            }

            if (MMSingleton<LevelManager>.HasInstance)
            {
                if (MMSingleton<LevelManager>.Instance.Players == null
                    || MMSingleton<LevelManager>.Instance.Players.Count < 1)
                {
                    return;
                }
            }

            MMPersistentSingleton<GameManager>.Instance.UnPause(PauseMethods.PauseMenu);
            Dradaria.D.Log("Page UnPauseGame");
        }
    }
}
