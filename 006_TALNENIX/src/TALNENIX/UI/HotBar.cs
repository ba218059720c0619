/*
 * HotBar instances are shown or hidden through two static events that carry a HotBarType. Each
 * instance subscribes in Awake and unsubscribes in OnDestroy rather than on enable or disable. An
 * inactive bar therefore still hears ActiveEvent and can turn itself back on. Only instances whose
 * type matches the event react.
 */
using System;
using UnityEngine;

namespace TALNENIX.UI
{
    public enum HotBarType
    {
        Top,
        Bottom,
    }
    public class HotBar : MonoBehaviour
    {
        public HotBarType type;

        public static Action<HotBarType> ActiveEvent;
        public static Action<HotBarType> DeactiveEvent;

        public void Awake()
        {
            ActiveEvent += OnActiveHotBar;
            DeactiveEvent += OnDeactiveHotBar;
        }
        
        public void OnDestroy()
        {
            ActiveEvent -= OnActiveHotBar;
            DeactiveEvent -= OnDeactiveHotBar;
        }

        private void OnActiveHotBar(HotBarType type)
        {
            // The activeInHierarchy check skips the call when the bar is already shown.
            if (type == this.type && !gameObject.activeInHierarchy)
                gameObject.SetActive(true);
        }
        
        private void OnDeactiveHotBar(HotBarType type)
        {
            if (type == this.type && gameObject.activeInHierarchy)
                gameObject.SetActive(false);
        }
    }
}
