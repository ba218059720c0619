/*
 * Draws one row of a skill chart, showing two source skills and the skill they produce, each with
 * a lock overlay. SetUp reads the saved list of unlocked skill types once per call and shows an
 * overlay exactly when its skill's type is absent from that list.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class SkillChartSlot : MonoBehaviour
    {
        [SerializeField] private Image skill1Icon;
        [SerializeField] private GameObject skill1LockOverlay;

        [SerializeField] private Image skill2Icon;
        [SerializeField] private GameObject skill2LockOverlay;

        [SerializeField] private Image resultSkillIcon;
        [SerializeField] private GameObject resultSkillLockOverlay;

        public void SetUp(
            SkillBaseSO skill1,
            SkillBaseSO skill2,
            SkillBaseSO resultSkill)
        {
            // 해금된 스킬 타입 리스트 로드
            var unlockedSkills = GetUnlockedSkillTypes();

            // A missing icon or skill leaves that part of the row untouched, overlay included, so
            // the part keeps whatever it showed before.
            if (skill1Icon != null && skill1 != null)
            {
                skill1Icon.sprite = skill1.icon;
                if (skill1LockOverlay != null)
                {
                    skill1LockOverlay.SetActive(!unlockedSkills.Contains(skill1.type)); // 해금된 상태면 안 보이게
                }
            }

            if (skill2Icon != null && skill2 != null)
            {
                skill2Icon.sprite = skill2.icon;
                if (skill2LockOverlay != null)
                {
                    skill2LockOverlay.SetActive(!unlockedSkills.Contains(skill2.type)); // 해금된 상태면 안 보이게
                }
            }

            if (resultSkillIcon != null && resultSkill != null)
            {
                resultSkillIcon.sprite = resultSkill.icon;
                if (resultSkillLockOverlay != null)
                {
                    resultSkillLockOverlay.SetActive(!unlockedSkills.Contains(resultSkill.type)); // 해금된 상태면 안 보이게
                }
            }
        }

        /// <summary>
        /// Falls back to an empty list when nothing is saved, in which case every drawn skill gets
        /// its overlay.
        /// </summary>
        private List<HeroSkillType> GetUnlockedSkillTypes()
        {
            // 저장된 해금 스킬 타입 리스트 로드
            return MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get(
                LocalSaveKey.SKILL_CHART_POPUP_UNLOCKED_SKILL_LIST,
                new List<HeroSkillType>());
        }
    }
}
