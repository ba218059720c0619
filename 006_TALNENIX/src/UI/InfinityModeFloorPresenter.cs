/*
 * Shows the clear counter's score in a localized template and rewrites the text whenever the
 * language changes.
 */
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria.Localization;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;


namespace UI
{
    public class InfinityModeFloorPresenter : MonoBehaviour
    {
        public AchievementData clearCounter;
        public UILocalization floorPresenterLocalization;

        /// <summary>
        /// The attribute lets serialized data stored under the name text load into this field.
        /// </summary>
        [FormerlySerializedAs("text")]
        public Text floorPresenterText;

        private void Awake()
        {
            // Paired with the Unregister in OnDestroy, so a destroyed presenter is never called
            // back.
            LocalizationEvent.Register(OnLanguageChange);
        }

        private void OnDestroy()
        {
            LocalizationEvent.Unregister(OnLanguageChange);
        }

        private void OnLanguageChange()
        {
            // The localized template takes the score as {0}; e.g. a template of "Floor {0}" with a
            // score of 12 gives "Floor 12". Nothing here runs it on Awake, so the text changes
            // only when the event fires.
            floorPresenterText.text = string.Format(
                MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(
                    floorPresenterLocalization.initialGuid),
                clearCounter.CurrentScore);
        }
    }
}
