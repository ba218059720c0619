/*
 * Fills a skill unlock card from SkillUnlockData: icon, lock cover, localized title and
 * description, level text, stars and a "new" badge. The one-argument SetUp uses the data's own
 * icon and forwards to the two-argument one. That overload refuses data that is not a runtime
 * instance, so the card reflects the skill's current unlock and level state. Null data or an empty
 * initialGuid leaves the card's visuals unchanged, though the data is still stored.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using Welnoria.Attributes;
using MoreMountains.Tools;
using MyBox;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class SkillUnlockInfo : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private GameObject lockObject;
        [SerializeField] private TMP_Text title;
        [SerializeField] private TMP_Text desc;
        [SerializeField] private Button button;
        [SerializeField] private TMP_Text levelText;
        [SerializeField] private List<GameObject> stars = new List<GameObject>();
        [SerializeField] private GameObject newSkillIcon;

        private SkillUnlockData _data;
        
        public Image Icon => icon;
        public GameObject LockObject => lockObject;
        public TMP_Text Title => title;
        public TMP_Text Desc => desc;
        public Button Button => button;
        public TMP_Text LevelText => levelText;
        public List<GameObject> Stars => stars;
        public GameObject NewSkillIcon => newSkillIcon;
        public SkillUnlockData Data => _data;

        public void SetUp(SkillUnlockData data)
        {
            _data = data;
            
            if (_data != null && !string.IsNullOrEmpty(_data.initialGuid))
            {
                SetUp(_data, _data.icon);
            }
        }

        public void SetUp(SkillUnlockData data, Sprite icon)
        {
            _data = data;
            
            if (_data != null && !string.IsNullOrEmpty(_data.initialGuid))
            {
                // Logs and returns before touching any view element, so the card keeps whatever it
                // showed before.
                if (data.isRuntimeInstance == false) {
                    MMDebug.DebugLogTime("ERROR skill unlock item must be runtime instance");
                    return;
                }
                

                if (lockObject)
                {
                    // The lock cover is shown exactly when the skill is still locked.
                    lockObject.SetActive(!data.Unlocked);
                }
                
                if (this.icon)
                {
                    this.icon.sprite = icon;
                }
                
                if (title)
                {
                    // A null or empty localized reference gives an empty title instead of a
                    // lookup.
                    if (_data.Title != null && !_data.Title.IsEmpty)
                    {
                        title.text = _data.Title.GetLocalizedString();
                    }
                    else
                    {
                        title.text = string.Empty;
                    }
                }
                
                if (desc)
                {
                    if (_data.Desc != null && !_data.Desc.IsEmpty)
                    {
                        desc.text = _data.Desc.GetLocalizedString();
                    }
                    else
                    {
                        desc.text = string.Empty;
                    }
                }

                if (levelText) {
                    if (data.Unlocked) {
                        // Level is zero-based in the data and shown one-based, so Level 0 reads
                        // "Lv. 1".
                        levelText.text = $"Lv. {_data.Level + 1}";
                    }
                    else {
                        levelText.text = string.Empty;
                    }
                }

                if (data.Unlocked) {
                    for (var i = 0; i < stars.Count; i++) {
                        // Stars up to and including Level are lit, so Level 1 lights stars 0 and
                        // 1; a locked skill lights none.
                        stars[i].SetActive(i <= _data.Level);
                    }
                } else {
                    for (var i = 0; i < stars.Count; i++) {
                        stars[i].SetActive(false);
                    }
                }

                // Clears the badge first, then turns it on only when the skill currently qualifies.
                if (newSkillIcon) {
                    newSkillIcon.SetActive(false);
                }
                // The badge is considered only while the saved new-skill count is positive. It
                // then marks a locked skill whose CanConsumeUnlockCost is true, or an unlocked
                // skill that still has a level-up action left and whose CanConsumeLevelUpCost is
                // true.
                if (newSkillIcon && MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage
                    .Get<int>(LocalSaveKey.SKILL_NEW_COUNT, 0) > 0) {
                    if (!_data.Unlocked && _data.CanConsumeUnlockCost()) {
                        newSkillIcon.SetActive(true);
                    }
                    // Level < LevelUpActions.Count means another level-up exists; with two
                    // actions, levels 0 and 1 can still rise and level 2 cannot.
                    if (_data.Unlocked && _data.LevelUpActions != null && _data.LevelUpActions.Count > 0
                                       && _data.Level < _data.LevelUpActions.Count
                                       && _data.CanConsumeLevelUpCost()) {
                        newSkillIcon.SetActive(true);
                    }
                }
            }
        }
    }
}
