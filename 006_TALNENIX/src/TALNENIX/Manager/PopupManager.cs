/*
 * Creates popups on demand from a database of prefabs, caches one instance per PopupType in static
 * collections, and opens and closes them. Normal popups go through a queue: a request made while
 * another normal popup is visible waits, and overlay popups open at once. OnClose is expected on
 * each close. It opens the next queued request, taking NewSkillPopup ahead of the others, and then
 * triggers a save. The static state is reset when the singleton's Awake runs Initialize. Before
 * that Popups is null and most static calls return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.UI;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// A deferred open request; when dequeued, its SetupAction runs on the popup just before Open.
    /// </summary>
    public class OpenPopupRequest
    {
        public PopupType type;
        public Action<BasePopup> SetupAction;

        public OpenPopupRequest(PopupType type, Action<BasePopup> setupAction = null)
        {
            this.type = type;
            this.SetupAction = setupAction;
        }
    }
    
    public class PopupManager : MMSingleton<PopupManager>
    {
        public Canvas Canvas;
        public PopupDatabase Database;
        
        [SerializeField] public Transform normalPopupParent;
        [SerializeField] public Transform overlayPopupParent;
        
        /// <summary>
        /// Static and shared by every caller; Initialize empties it.
        /// </summary>
        public static Queue<OpenPopupRequest> openPopupRequestQueue = new ();

        /// <summary>
        /// Stays null until Initialize runs with a Canvas assigned.
        /// </summary>
        private static SerializableDictionary<PopupType, BasePopup> Popups;
        private static Dictionary<PopupType, GameObject> popupPrefabs = new();
        
        /// <summary>
        /// Visibility means activeInHierarchy, so a popup under an inactive parent counts as
        /// closed.
        /// </summary>
        public static bool IsPopupOpening => VisiblePopups.Count > 0;
        
        public static List<BasePopup> VisiblePopups => Popups.Values
            .Where(x => IsActive(x)).ToList();
        
        private static bool IsActive(BasePopup popup)
        {
            // Unity's overloaded null comparison also treats destroyed objects as null, so
            // destroyed popups left in the cache count as inactive.
            return popup != null 
                   && popup.gameObject != null 
                   && popup.gameObject.activeInHierarchy;
        }
        
        /// <summary>
        /// The highest order wins, and order is the popup's index in the database array, so entries
        /// later in the array rank on top.
        /// </summary>
        public static BasePopup TopPopup => VisiblePopups.OrderByDescending(x => x.order).FirstOrDefault();

        
        protected override void Awake()
        {
            base.Awake();

            Initialize();
        }

        protected virtual void Initialize()
        {
            // Without a Canvas nothing is reset, and Popups keeps its previous value.
            if (Canvas == null) return;
            
            Popups = new SerializableDictionary<PopupType, BasePopup>();
            popupPrefabs.Clear();
            
            if (Database != null)
            {
                for (int i = 0; i < Database.popup.Length; i++)
                {
                    var popup = Database.popup[i];
                    // A later database entry with the same type overwrites the earlier prefab.
                    popupPrefabs[popup.type] = popup.popupPrefab;
                }
            }
            
            openPopupRequestQueue.Clear();
        }
        
        /// <summary>
        /// The database index doubles as sibling index and order. For example, a type at index 3
        /// becomes the fourth child of its parent with order 3. A cached popup is re-sorted on
        /// every call. A new one is instantiated inactive under the overlay or normal parent,
        /// depending on its database entry.
        /// </summary>
        public static BasePopup GetPopup(PopupType type)
        {
            if (Popups == null)
                return null;

            var siblingIndex = 0;
            
            // A type missing from the database is rejected here, even if an instance was cached
            // earlier.
            var popupData = MMSingleton<PopupManager>.Instance.Database.popup.FirstOrDefault(x => x.type == type);

            if (popupData == null)
            {
                D.Warn($"PopUpType is Not In DataBase {type}");
                return null;
            }

            siblingIndex = Array.IndexOf(MMSingleton<PopupManager>.Instance.Database.popup, popupData);
            
            if (Popups.TryGetValue(type, out var popup))
            {
                popup.transform.SetSiblingIndex(siblingIndex);
                return popup;
            }

            if (popupPrefabs.TryGetValue(type, out var prefab))
            {
                Transform targetParent = popupData.overlay
                    ? MMSingleton<PopupManager>.Instance.overlayPopupParent
                    : MMSingleton<PopupManager>.Instance.normalPopupParent;

                GameObject go = GameObject.Instantiate(prefab, targetParent);
                BasePopup newPopup = go.GetComponent<BasePopup>();

                if (newPopup == null)
                {
                    D.Warn($"{prefab.name} doesn't have Popup component");
                    return null;
                }

                // The new instance starts deactivated, so nothing shows until a caller invokes
                // Open.
                newPopup.gameObject.SetActive(false);
                newPopup.name = prefab.name;
                newPopup.isOverlay = popupData.overlay;
                newPopup.order = siblingIndex;
                newPopup.transform.SetSiblingIndex(siblingIndex);
                newPopup.Type = type;

                // TryAdd keeps an existing cached entry for the type.
                Popups.TryAdd(type, newPopup);
                return newPopup;
            }

            return null;
        }

        /// <summary>
        /// Opens immediately and bypasses the queue; the setup action runs before Open, so the
        /// popup opens already configured.
        /// </summary>
        public static BasePopup OpenPopup(PopupType type, Action<BasePopup> setupAction = null)
        {
            if (Popups == null)
                return null;
            
            BasePopup popup = GetPopup(type);
            
            if (popup != null)
            {
                D.Log($"OpenPopup: {type}");
                setupAction?.Invoke(popup);
                popup.Open();
                return popup;
            }

            return null;
        }

        public static void QueuingPopup(PopupType type, Action<BasePopup> setupAction = null)
        {
            // While a tutorial is running the request is dropped, not queued.
            if(TutorialManager.Instance.isTutorialRunning) return;

            // GetPopup runs even for requests that end up queued, so the instance is already
            // created and cached, though inactive.
            BasePopup popup = GetPopup(type);

            if (popup == null)
            {
                return;
            }

            if (popup.isOverlay)
            {
                setupAction?.Invoke(popup);
                popup.Open();
                return;
            }

            // Only visible normal popups hold back a request; visible overlays do not.
            if (IsAnyNormalPopupOpen())
            {
                D.Log($"{type} 큐잉 (Normal Popup Active)");
                openPopupRequestQueue.Enqueue(new OpenPopupRequest(type, setupAction));
                return;
            }

            D.Log($"{type} 바로 열기");
            setupAction?.Invoke(popup);
            popup.Open();
            return;
        }

        /// <summary>
        /// Opens at most one queued request per close, through OpenPopup, which does not check
        /// whether another normal popup is still visible. The save runs on every close, even when
        /// the queue is empty.
        /// </summary>
        public static void OnClose(PopupType type)
        {
            D.Log($"OnClose: {type}");
            
            if (openPopupRequestQueue.Count > 0)
            {
                // Example: with queue [A, NewSkillPopup, B], NewSkillPopup opens and the queue
                // becomes [A, B]; with no NewSkillPopup queued, A is taken.
                var req = DequeuePriorityRequest(PopupType.NewSkillPopup)
                          ?? openPopupRequestQueue.Dequeue();
                
                Dradaria.D.Log($"Open Queued Popup: {req.type}");
                OpenPopup(req.type, req.SetupAction);
            }

            TALNENIXSaveLoadManager.Instance.Save();
        }

        public static BasePopup ClosePopup(PopupType type)
        {
            // A cached but destroyed popup is still returned; the Unity bool check below only
            // skips calling Close on it.
            if (Popups.TryGetValue(type, out var popup))
            {
                if (popup)
                {
                    popup.Close();
                }

                return popup;
            }

            return null;
        }

        public static void CloseAllPopup(PopupType exceptType = PopupType.None)
        {
            // Only popups already created through GetPopup are in Popups, so this closes just
            // those. ClosePopup does not change the dictionary, so enumerating the keys stays
            // valid.
            foreach (var key in
                     Popups.Keys)
            {
                if (key != exceptType)
                    ClosePopup(key);
            }
        }
        
        /// <summary>
        /// Reuses the single cached CommonConfirmPopup, runs SetUp on it, and opens it directly
        /// without the queue.
        /// </summary>
        public static BasePopup OpenCommonConfirmPopup(string title = "", string desc = "", string confirmText = "",
            string cancelText = "", Action onConfirm = null, Action onCancel = null,
            bool isSelectConfirm = true, bool isOnlyConfirm = false)
        {
            var popup = GetPopup(PopupType.CommonConfirmPopup);
            popup.GetComponent<CommonConfirmPopup>().SetUp(title, desc, confirmText, cancelText, onConfirm, onCancel, isSelectConfirm, isOnlyConfirm);
            popup.Open();
            return popup;
        }

        /// <summary>
        /// Hiding the cancel button maps to isOnlyConfirm = true, and isSelectConfirm is always
        /// true here.
        /// </summary>
        public static BasePopup OpenCommonConfirmPopup(string title, string desc, string confirmText, string cancelText,
            bool isShowCancelButton, Action onOKClick, Action onCancelClick) =>
            OpenCommonConfirmPopup(title, desc, confirmText, cancelText, onOKClick, onCancelClick, true, !isShowCancelButton);

        /// <summary>
        /// showYesButton is passed as isSelectConfirm, and showNoButton is inverted into
        /// isOnlyConfirm.
        /// </summary>
        public static BasePopup OpenCommonConfirmPopup(string title, string desc, string confirmText, string cancelText,
            bool showYesButton, bool showNoButton, Action onClickYes, Action onClickNo) =>
            OpenCommonConfirmPopup(title, desc, confirmText, cancelText, onClickYes, onClickNo, showYesButton, !showNoButton);

        public static void CloseCommonConfirmPopup()
        {
            var popup = GetPopup(PopupType.CommonConfirmPopup);
            popup.Close();
        }

        /// <summary>
        /// Unlike IsAnyNormalPopupOpen, this also counts visible overlay popups.
        /// </summary>
        public static bool IsAnyOpen(PopupType excludeType = PopupType.None)
        {
            foreach (var popup in Popups.Values)
                if (popup.Type != excludeType && IsActive(popup))
                    return true;
            return false;
        }

        public static bool IsAnyNormalPopupOpen(PopupType excludeType = PopupType.None)
        {
            foreach (var popup in Popups.Values)
                if (popup.Type != excludeType && !popup.isOverlay && IsActive(popup))
                    return true;
            return false;
        }
        
        /// <summary>
        /// Rotates the queue exactly once through its current count. It removes only the first
        /// request of priorityType and re-enqueues every other request, so their relative order is
        /// kept. It returns null when none matches, which lets OnClose fall back to a plain
        /// Dequeue.
        /// </summary>
        private static OpenPopupRequest DequeuePriorityRequest(PopupType priorityType)
        {
            OpenPopupRequest first = null;
            int count = openPopupRequestQueue.Count;

            for (int i = 0; i < count; i++)
            {
                var req = openPopupRequestQueue.Dequeue();
                if (first == null && req.type == priorityType)
                {
                    first = req;
                }
                else
                {
                    openPopupRequestQueue.Enqueue(req);
                }
            }

            return first; 
        }

    }
}
