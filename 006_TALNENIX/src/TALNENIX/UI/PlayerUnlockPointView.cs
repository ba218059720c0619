/*
 * Shows the player's unlock points, read from the runtime clone of a TechtreeResources asset, and
 * waits for the related library to initialize before reading it. Once ready it subscribes to the
 * clone's OnValueChanged and redraws on each change. OnShow forces a redraw.
 */
using Welnoria.Techtree;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class PlayerUnlockPointView : MonoBehaviour
    {
        /// <summary>
        /// 
        /// DO NOT BIND RUNTIME CLONE OBJECT
        ///
        /// </summary>
        public TechtreeResources playerUnlockPoints;
        public Text unlockPointsText;

        public TechtreeResources PlayerUnlockPoints
        {
            // Returns the runtime clone rather than the bound asset. It is meaningful only after
            // the related library has initialized.
            get { return playerUnlockPoints.runtimeClone as TechtreeResources; }
        }

        // Start is called before the first frame update
        protected virtual void Start()
        {
            if (playerUnlockPoints.relatedLibraryObject.IsInitialized)
            {
                Ready();
                return;
            }

            // Ready runs later, when the library raises OnDataInitialized.
            playerUnlockPoints.relatedLibraryObject.OnDataInitialized += Ready;
        }

        protected virtual void Ready()
        {
            /// Helpful for alternative testing so it doesn't subscribe twice
            PlayerUnlockPoints.OnValueChanged -= OnValueChanged;
            PlayerUnlockPoints.OnValueChanged += OnValueChanged;
            UpdateHUD();
        }

        protected virtual void UpdateHUD()
        {
            var resource                        = PlayerUnlockPoints.value;
            // Wraps the value in a rich-text color tag followed by the fixed word POINT. Example:
            // 12 points render as a colored 12 followed by " POINT".
            unlockPointsText.text = $"<color=#A5FF4F>{resource}</color> POINT";
        }

        public virtual void OnShow()
        {
            UpdateHUD();
        }

        protected virtual void OnValueChanged(int newValue)
        {
            // Changes are ignored once the Text reference is gone, such as after the Text is
            // destroyed.
            if (unlockPointsText != null)
            {
                UpdateHUD();
            }
        }
    }
}
