/*
 * Runs the skill tab: every enable resets it to the skill-chart sub-page and shows it through the
 * base VillageMenuTabHandler. A CanvasGroup is required on the same object and is picked up when
 * not assigned.
 */
using Cysharp.Threading.Tasks;
using MoreMountains.Tools;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using R3;
using TweenPlayables;
namespace TALNENIX.UI
{
    /// <summary>
    /// 스킬 탭 핸들러 - 스킬 차트 서브페이지를 관리
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class SkillTabHandler : VillageMenuTabHandler
    {
        [SerializeField] private CanvasGroup canvasGroup;

        public override VillageMenuTabType Type => VillageMenuTabType.Skill;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (canvasGroup == null)
            {
                // Fallback for an unassigned field; RequireComponent guarantees a CanvasGroup
                // exists on this object.
                canvasGroup = GetComponent<CanvasGroup>();
            }
            // Reset on every enable, so reopening always starts on the skill chart.
            selectedSubPageType = SubPageType.SkillChart;
            ShowSelectedSubPage(selectedSubPageType);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        private void OnEventSystemSelectEvent(GameObject selectedObject)
        {
            // Uses UnityEngine.Object's bool conversion, so a destroyed object is treated the same
            // as null.
            if (!selectedObject)
                return;
        }
    }
}
