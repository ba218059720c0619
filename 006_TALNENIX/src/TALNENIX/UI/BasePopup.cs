/*
 * Base for popups that tracks whether it is open, shows or hides its GameObject and announces each
 * change. Open and Close do nothing when the popup is already in the requested state; otherwise
 * each sends two messages to the object's components, pushes to its open or close subject and
 * triggers a popup event. Awake subscribes those subjects so that opening pauses the game and
 * closing unpauses it and notifies PopupManager. Subclasses that override Awake must call
 * base.Awake or these subscriptions are never made.
 */
#nullable disable
using TALNENIX.Common;
using TALNENIX.Manager;
using Dradaria;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using MyBox;
using R3;
using R3.Triggers;
using UnityEngine;
using UnityEngine.Serialization;

namespace TALNENIX.UI {
    public class BasePopup : MonoBehaviour
    {
        [SerializeField] private PopupType type;
        public PopupType Type { get => type; set => type = value; }
        
        public int order = -1; // asc
        public Subject<Unit> OnCloseEvent { get; } = new Subject<Unit>();
        public Subject<Unit> OnOpenEvent { get; }  = new Subject<Unit>();

        [FormerlySerializedAs("overlay")] public bool isOverlay = false;
        protected bool        _currentlyOpen;
        public    bool        IsOpen           => _currentlyOpen;

        protected virtual void Awake()
        {
            // AddTo(this) disposes the subscription when this component is destroyed.
            OnOpenEvent.Subscribe(_ =>
            {
                PauseGame();
            }).AddTo(this);

            OnCloseEvent.Subscribe(_ =>
            {
                UnPauseGame();
                PopupManager.OnClose(Type);
            }).AddTo(this);
        }

        public virtual void Open()
        {
            if (_currentlyOpen)
            {
                return;
            }
            _currentlyOpen = true;
            // The object is activated first so the OnShow and OnShown messages can reach its
            // components.
            this.gameObject.SetActive(true);

            this.Invoke("OnShow");
            this.Invoke("OnShown");
            // Pushing to OnOpenEvent runs PauseGame through the subscription made in Awake.
            OnOpenEvent.OnNext(default);
            D.Log($"{this.gameObject.name} is Opened");
            PopupOpenEvent.Trigger(this);
        }

        void Invoke(string id, object msg = null)
        {
            // DontRequireReceiver makes the message do nothing when no component defines a method
            // with that name.
            gameObject.SendMessage(id, msg, SendMessageOptions.DontRequireReceiver);
        }

        public virtual void Close()
        {
            if (!_currentlyOpen)
            {
                return;
            }

            _currentlyOpen = false;
            // OnHide and OnHidden are sent before the object is deactivated, as SendMessage does
            // not reach an inactive object.
            this.Invoke("OnHide");
            this.Invoke("OnHidden");
            this.gameObject.SetActive(false);
            // The close subject fires after deactivation; its Awake subscription unpauses and then
            // calls PopupManager.OnClose with this popup's Type.
            OnCloseEvent.OnNext(default);
            D.Log($"{this.gameObject.name} is Closed");
            PopupCloseEvent.Trigger(this);
        }
        
        void PauseGame()
        {
            // Each guard returns early, so the game pauses only when no page is open, PopupManager
            // reports nothing open for Type, and any LevelManager present has at least one player.
            if(MMSingleton<PageContainer>.HasInstance)
            {
                if(MMSingleton<PageContainer>.Instance.IsAnyOpen())
                    return;
            }

            if(MMSingleton<PopupManager>.HasInstance)
            {
                if(PopupManager.IsAnyOpen(Type))
                    return;
            }

            if (MMSingleton<LevelManager>.HasInstance)
            {
                if (MMSingleton<LevelManager>.Instance.Players == null || MMSingleton<LevelManager>.Instance.Players.Count < 1)
                    return;
            }
                

            if (!MMPersistentSingleton<GameManager>.HasInstance) return;
            MMPersistentSingleton<GameManager>.Instance.Pause(PauseMethods.PauseMenu, false);
        }

        void UnPauseGame()
        {
            // The same guards as PauseGame apply, so unpausing is skipped while a page or another
            // popup still counts as open.
            if (MMSingleton<PageContainer>.HasInstance)
            {
                if (MMSingleton<PageContainer>.Instance.IsAnyOpen())
                    return;
            }

            if (MMSingleton<PopupManager>.HasInstance)
            {
                if (PopupManager.IsAnyOpen(this.Type))
                    return;
            }
            if (MMSingleton<LevelManager>.HasInstance)
            {
                if (MMSingleton<LevelManager>.Instance.Players == null || MMSingleton<LevelManager>.Instance.Players.Count < 1)
                    return;
            }
            if (!MMPersistentSingleton<GameManager>.HasInstance) return;
            MMPersistentSingleton<GameManager>.Instance.UnPause(PauseMethods.PauseMenu);
        }
    }
}
