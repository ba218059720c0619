using System;
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Tools;

namespace TALNENIX.UI
{
    /// <summary>
    /// Character page of the village menu. Showing it counts the newly unlocked characters as seen:
    /// the stored list is emptied and the badges are told to recount.
    /// </summary>
    public class CharacterSelectSubPage : BaseSubPage
    {
        public static Action NewCharacterCountChanged;

        public override SubPageType Type => SubPageType.CharacterSelect;

        public override void OnShow()
        {
            base.OnShow();
            var storage = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage;
            if (storage.Get(LocalSaveKey.NEW_CHARACTER_LIST, new List<string>()).Count == 0)
            {
                return;
            }

            storage.Set(LocalSaveKey.NEW_CHARACTER_LIST, new List<string>());
            NewCharacterCountChanged?.Invoke();
        }
    }
}
