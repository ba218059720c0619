/*
 * Fills a legacy UI Text with localized text from TALNENIXLocalizationManager and refreshes it on
 * every LocalizationEvent until the object is destroyed. The key comes from Key or, when Key is
 * empty, from localizedText.initialGuid, which is then copied into Key. An optional modifier
 * changes the case of the result.
 */
using TALNENIX.Manager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Welnoria.Localization;
using MoreMountains.Tools;

namespace TALNENIX.UI
{
    public class LocalizeText : MonoBehaviour
    {
        public enum Modifiers { noModifier, toUpper, toLower, toUpperFirst };
        public string Key;
        public Localization localizedText;

        public Text uiText;
        public Modifiers modifier = Modifiers.noModifier;

        private void Start()
        {
            // Falls back to a Text on the same GameObject when none is assigned.
            if (uiText == null)
            {
                uiText = GetComponent<Text>();
            }
            // If the manager is not initialized yet, the text stays as it is until a
            // language-change event arrives.
            if (uiText != null && MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.Initialized == true)
            {
                UpdateLocalizedText();
            }

            LocalizationEvent.Register(OnLanguageChange);
        }
        /// <summary>
        /// Reads the text correspoonding to given key from manager and sets the text(component's text).
        /// If modifier is set, makes the changes accordingly
        /// </summary>
        private void UpdateLocalizedText()
        {
            if (!MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.Initialized || uiText == null)
            {
                return;
            }
            // Stays empty when neither Key nor localizedText is set, so the Text is cleared.
            string text = "";
            if (!string.IsNullOrEmpty(Key)) {
                text = MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(Key);
            } else if (localizedText != null) {
                // Once the guid is copied into Key, later refreshes take the Key branch and ignore
                // any change to localizedText.
                Key = localizedText.initialGuid;
                text = MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(Key);
            }
            switch (modifier)
            {
                case Modifiers.toUpper:
                    text = text.ToUpper();
                    break;
                case Modifiers.toLower:
                    text = text.ToLower();
                    break;
                case Modifiers.toUpperFirst:
                    if (!string.IsNullOrEmpty(text))
                    {
                        // Only the first character is uppercased, so "hello world" becomes "Hello
                        // world".
                        text = text.Substring(0, 1).ToUpper() + text.Substring(1);
                    }
                    break;
                case Modifiers.noModifier:
                    break;
            }

            uiText.text = text;
        }
        private void OnDestroy()
        {
            LocalizationEvent.Unregister(OnLanguageChange);
        }

        protected virtual void OnLanguageChange()
        {
            UpdateLocalizedText();
        }
    }
}
