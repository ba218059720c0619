/*
 * Feedback that unlocks a hero with its announcement popup. It reads the saved list of hero names,
 * stops if this hero is already listed unless IsForceUnlock is set, then sets up and opens the
 * unlock popup, unlocks the hero through CharacterManager and saves the list with the hero added.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.UI;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;

namespace Feedbacks.Fireball.Popup
{
    [FeedbackPath("UI/UnlockCharacterPopup")]
    public class FeedbackUnlockCharacterPopup : MMF_Feedback
    {
        public static bool FeedbackTypeAuthorized = true;

        [Tooltip("the type of popup to open")]
        public HeroType type;

        public bool IsForceUnlock = false;

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized)
                return;
            
            // CharacterTutorial 체크
            List<string> newCharacters = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get<List<string>>(LocalSaveKey.NEW_CHARACTER_LIST, new List<string>()); 
            // The list stores enum names, so the lookup uses type.ToString(); when IsForceUnlock
            // is set, the popup and unlock run again and the name is appended again even if
            // already present.
            if (!IsForceUnlock && newCharacters.Contains(type.ToString()))
                return;
            
            // CharacterTutorial 해금
            var popup = PopupManager.GetPopup(PopupType.CharacterUnlockPopup) as CharacterUnlockPopup;
            popup.SetUp(type);
            popup.Open();
            
            MMSingleton<CharacterManager>.Instance.UnlockHero(type, true);
            
            newCharacters.Add(type.ToString());
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.NEW_CHARACTER_LIST, newCharacters);
        }
    }
}
