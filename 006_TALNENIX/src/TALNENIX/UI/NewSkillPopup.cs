/*
 * Runs the level-up skill choice. On open it creates its slot objects once, asks
 * HeroSkillLootManager for candidate skills, draws them and picks a default slot. Rerolling spends
 * free rerolls first and then diamonds at a rising price, redrawing the candidates each time.
 * Banning works only on a selected skill that some composite recipe produces. The current slot
 * follows the event system's selection stream, and while the skill chart, slot machine or level-up
 * notice popup is open the slots are disabled and selection changes are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.World;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using R3.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Tables;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class NewSkillPopup : BasePopup
    {
        /// <summary>
        /// Number of slots created on the first open and of candidates requested per draw; SetUp
        /// can change the request count later, but slots are only created while slotContainer is
        /// empty.
        /// </summary>
        public int numOfCandidates = Constant.Config.SKILL_DEFAULT_NUM_OF_CANDIDATES;
        /// <summary>
        /// Free rerolls left; Reroll keeps decrementing it past zero, so a value of -n means n paid
        /// rerolls have already been made.
        /// </summary>
        public int remainingRerollCount;
        [SerializeField]
        LocalizeStringEvent rerollCountStringEvent;
        [SerializeField] GameObject rerollButton;
        [SerializeField] GameObject banButton;

        /// <summary>
        /// Checks and deducts diamonds for paid rerolls, so it has to be assigned whenever a paid
        /// reroll can happen.
        /// </summary>
        public TALNENIX.Model.RerollSkillPriceConfig rerollPriceConfig;
        /// <summary>
        /// Paid price = min(rerollMaxCost, rerollBaseCost + paid rerolls so far ×
        /// rerollCostIncrement); with these defaults the prices run 1000, 1500, 2000, 2500, then
        /// 3000 from then on.
        /// </summary>
        public int rerollBaseCost = 1000;
        public int rerollCostIncrement = 500;
        public int rerollMaxCost = 3000;

        /// <summary>
        /// Last slot the event system selected, or the default slot; BanSkill,
        /// ClickCurrentSelectedSlot and the ban button state act on it, and EnableSlots reselects
        /// it.
        /// </summary>
        private NewSkillSlot currentSelectedSlot;

        public NewSkillSlot slotPrefab;
        public LayoutGroup contentGrid;
        public List<NewSkillSlot> slotContainer;
        public List<SkillBaseSO> candidates;
        public List<SkillBaseSO> CurrentShownCandidates
        {
            // Reads targetSkill from every slot in slot order, inactive slots included.
            get
            {
                List<SkillBaseSO> skills = new List<SkillBaseSO>();
                for (int i = 0; i < slotContainer.Count; i++)
                {
                    skills.Add(slotContainer[i].targetSkill);
                }
                return skills;
            }
        }

        private BasePopup skillChartPopup;
        private BasePopup slotMachinePopup;
        private BasePopup levelUpNoticePopup;

        /// <summary>
        /// 리롤뿐만 아니라 스킬 관련 정보 갱신을 위해 사용
        /// </summary>
        public void SetUp(int numOfCandidates, int remainingRerollCount, bool enableReroll = true)
        {
            this.numOfCandidates = numOfCandidates;
            this.remainingRerollCount = remainingRerollCount;
            
            // 리롤할 때 쓸 다이아몬드 가격 업데이트
            bool usingFreeReroll = remainingRerollCount > 0;
            // A count of 0 already counts as paid with usedCount 0, so it costs the base price;
            // for example -2 gives usedCount 2 and, with the defaults, 1000 + 2 × 500 = 2000.
            int usedCount = usingFreeReroll ? 0 : Mathf.Abs(remainingRerollCount);
            int currentPrice = Mathf.Min(rerollMaxCost, rerollBaseCost + (usedCount * rerollCostIncrement));
            
            if (rerollCountStringEvent)
            {
                if (usingFreeReroll)
                {
                    // The free entry shows the remaining count and the paid entry shows the
                    // diamond price, both through the smart-string variable named "0".
                    rerollCountStringEvent.SetEntry("스킬.리롤.버튼");
                    rerollCountStringEvent.StringReference.TryGetValue("0", out var variable);
                    // If the entry has no IntVariable named "0", the cast yields null, setting
                    // Value throws, and the empty catch leaves the text without the number.
                    try { ((UnityEngine.Localization.SmartFormat.PersistentVariables.Variable<int>)(variable as UnityEngine.Localization.SmartFormat.PersistentVariables.IntVariable)).Value = remainingRerollCount; } catch { }
                }
                else
                {
                    rerollCountStringEvent.SetEntry("버튼.다시뽑기.다이아");
                    rerollCountStringEvent.StringReference.TryGetValue("0", out var variable);
                    try { ((UnityEngine.Localization.SmartFormat.PersistentVariables.Variable<int>)(variable as UnityEngine.Localization.SmartFormat.PersistentVariables.IntVariable)).Value = currentPrice; } catch { }
                }
            }
            if (rerollButton)
            {
                // enableReroll false hides the button whatever free rerolls or diamonds remain.
                if (!enableReroll)
                {
                    rerollButton.SetActive(false);
                }
                else if (usingFreeReroll)
                {
                    rerollButton.SetActive(true);
                }
                else
                {
                    // 무료 리롤 횟수가 없으면 다이아 보유량이 가격 이상일 때만 버튼 활성화
                    rerollButton.SetActive(rerollPriceConfig.HasEnoughDiamondsForReroll(currentPrice));
                }
            }
        }
/// <summary>
/// 컨테이너 리롤
/// </summary>
        public void Reroll()
        {
            // Ignored while the skill chart or slot machine popup is open; the level-up notice
            // popup is not checked here.
            if (skillChartPopup != null && skillChartPopup.IsOpen)
            {
                return;
            }
            if (slotMachinePopup != null && slotMachinePopup.IsOpen)
            {
                return;
            }

            // Same formula as SetUp, computed before the decrement, so the price charged matches
            // the one the button showed.
            bool usingFreeReroll = remainingRerollCount > 0;
            int usedCount = usingFreeReroll ? 0 : Mathf.Abs(remainingRerollCount);
            int currentPrice = Mathf.Min(rerollMaxCost, rerollBaseCost + (usedCount * rerollCostIncrement));
            
            // 무료 리롤 횟수가 끝났을 때, 다이아몬드가 부족하면 리롤 불가
            if (!usingFreeReroll && !rerollPriceConfig.HasEnoughDiamondsForReroll(currentPrice))
            {
                return;
            }
            
            if (!usingFreeReroll)
            {
                rerollPriceConfig.ConsumeCost(currentPrice);
            }
            
            // Decremented for free and paid rerolls alike; for example a paid reroll at 0 charges
            // 1000 and leaves -1, so SetUp then shows 1500 with the defaults.
            remainingRerollCount--;
            SetUp(numOfCandidates, remainingRerollCount, true);
            
            // Fetches a fresh candidate set and reselects the default slot.
            RedrawNewSkillPopup();
        }

        public void BanSkill()
        {
            // Needs a selected slot that holds a skill; the popup is redrawn only when the hero's
            // skill loot reports the ban succeeded.
            if (currentSelectedSlot == null || currentSelectedSlot.targetSkill == null)
            {
                return;
            }

            SkillBaseSO targetSkill = currentSelectedSlot.targetSkill;
            var hero = MMSingleton<HeroManager>.Instance.Hero;
            
            // 선택한 스킬이 합성되는 스킬인지 확인 후 재료 파괴
            // Hero.cs에서 BanSkill(skillLootSO) 실행
            if (hero.skillLoot.BanSkill(targetSkill))
            {
                // UI 갱신 (밴 가능한 스킬인 경우)
                RedrawNewSkillPopup();
            }
        }

        private void UpdateBanButtonState()
        {
            if (banButton == null)
            {
                return;
            }

            if (currentSelectedSlot == null 
                || currentSelectedSlot.targetSkill == null)
            {
                banButton.SetActive(false);
                return;
            }

            // The ban button shows only when GetRecipeWithResultSkill finds a recipe producing the
            // selected skill; with no slot or an empty slot it stays hidden.
            var recipe = MMSingleton<HeroManager>.Instance.Hero
                .skillLoot.GetRecipeWithResultSkill(currentSelectedSlot.targetSkill);

            banButton.SetActive(recipe != null);
        }

        /// <summary>
        /// 레벨업 스킬 연출을 마친 뒤 호출합니다.
        /// </summary>
        private void RedrawNewSkillPopup()
        {
            HeroActor hero = MMSingleton<HeroManager>.Instance.Hero;
            
            // Candidates depend on the hero's current state and are capped by numOfCandidates and
            // the equip limit.
            candidates = MMPersistentSingleton<HeroSkillLootManager>.Instance.GetSkills(hero, numOfCandidates, Constant.Config.SKILL_MAX_EQUIP_COUNT);
            
            // Reset so HighlightDefaultSlot may auto-click an empty slot once per draw.
            _hasAutoSelectedResourceGamble = false;
            
            DrawSkillCandidates();
            // Runs after drawing so the active flags it filters on reflect the new candidates.
            HighlightDefaultSlot();
        }

        protected override void Awake()
        {
            base.Awake();
            // Looked up once here; when a popup is missing, every check against it is skipped.
            skillChartPopup = PopupManager.GetPopup(PopupType.SkillChartPopup);
            slotMachinePopup = PopupManager.GetPopup(PopupType.StoryModeSlotMachinePopup);
            levelUpNoticePopup = PopupManager.GetPopup(PopupType.LevelUpNoticePopup);

            OnOpenEvent
                .Subscribe(_ =>
                {
                    // Slots are built only on the first open, numOfCandidates of them; later opens
                    // reuse them even if numOfCandidates has changed since.
                    if(slotContainer.Count == 0)
                    {
                        slotContainer = new List<NewSkillSlot>();
                        for(int i = 0; i < numOfCandidates; i++)
                        {
                            CreateSlots();
                        }
                    }
                    RedrawNewSkillPopup();
                })
                .AddTo(this);

            OnCloseEvent
                .Subscribe(_ =>
                {
                    // 레벨업 후 진행바가 차 오르고 나오는 애니메이션이 넘근해서 여기서 진행바 애니메이션 호출
                    MMSingleton<HeroManager>.Instance.UpdateProgressBarFillAmount();
                })
                .AddTo(this);

            // 도감 오픈/닫힘 이벤트 구독
            if (skillChartPopup != null)
            {
                skillChartPopup.OnOpenEvent.Subscribe(_ => DisableSlots()).AddTo(this);
                // Each close calls EnableSlots, which enables every slot and reselects
                // currentSelectedSlot.
                skillChartPopup.OnCloseEvent.Subscribe(_ => EnableSlots()).AddTo(this);
            }

            // 슬롯머신 팝업 오픈/닫힘 이벤트 구독
            if (slotMachinePopup != null)
            {
                slotMachinePopup.OnOpenEvent.Subscribe(_ => DisableSlots()).AddTo(this);
                slotMachinePopup.OnCloseEvent.Subscribe(_ => EnableSlots()).AddTo(this);
            }

            // 레벨업 팝업 오픈/닫힘 이벤트 구독
            if (levelUpNoticePopup != null)
            {
                levelUpNoticePopup.OnOpenEvent.Subscribe(_ => DisableSlots()).AddTo(this);
                levelUpNoticePopup.OnCloseEvent.Subscribe(_ => EnableSlots()).AddTo(this);
            }
        }

        private bool _hasAutoSelectedResourceGamble;

        private IDisposable _onSelectSubscription;

        private void OnEnable()
        {
            // Subscribed on enable and disposed on disable, so selection is tracked only while the
            // popup object is active; AddTo(this) also ties it to the component's lifetime.
            _onSelectSubscription = MMPersistentSingleton<EventSystemSelecterManager>.Instance.Selected
                .Subscribe((x) => 
                {
                    OnEventSystemSelect(x);
                }).AddTo(this);
        }

        private void OnDisable()
        {
            _onSelectSubscription?.Dispose();
        }

        private void OnEventSystemSelect(GameObject selectedObject)
        {
            if (skillChartPopup != null && skillChartPopup.IsOpen)
            {
                return;
            }

            if (slotMachinePopup != null && slotMachinePopup.IsOpen)
            {
                return;
            }
            if(levelUpNoticePopup != null && levelUpNoticePopup.IsOpen)
            {
                return;
            }

            // A cleared selection forgets the slot and hides the ban button.
            if (selectedObject == null)
            {
                currentSelectedSlot = null;
                UpdateBanButtonState();
                return;
            }

            // Selecting a non-slot object such as a button leaves currentSelectedSlot unchanged,
            // so ban and click still act on the last slot.
            var slot = selectedObject.GetComponent<NewSkillSlot>();
            if (slot)
            {
                currentSelectedSlot = slot;
                UpdateBanButtonState();
            }
        }

        private void DrawSkillCandidates()
        {
            for (int i = 0; i < slotContainer.Count; i++)
            {
                // Slot i shows candidate i; slots past the candidate count are hidden, and
                // candidates past the slot count are not shown.
                if (i < candidates.Count)
                {
                    DrawSlot(i, candidates[i]);
                }
                else
                {
                    slotContainer[i].gameObject.SetActive(false);
                }
            }
        }

        public void HighlightDefaultSlot()
        {
            if (skillChartPopup != null && skillChartPopup.IsOpen)
            {
                return;
            }

            if (slotMachinePopup != null && slotMachinePopup.IsOpen)
            {
                return;
            }

            if (slotContainer == null)
            {
                return;
            }

            // Hidden slots are left out, so the index below counts only shown slots.
            var activeSlots = slotContainer.Where(x => x != null && x.gameObject.activeSelf).ToList();
            if (activeSlots.Count == 0)
            {
                return;
            }

            bool hasFilledSlot = activeSlots.Any(x => x.targetSkill != null);
            NewSkillSlot targetSlot = null;

            if (hasFilledSlot)
            {
                // 자원 + 베이스 둘 중 1개라도 있으면 가운데에 있는 베이스 스킬하나 선택 (가운데가 보통 베이스 슬롯)
                int middleIndex = activeSlots.Count > 2 ? activeSlots.Count / 2 : 0;
                // For example 3 active slots give index 1 and 5 give index 2, while 1 or 2 slots
                // give index 0.
                targetSlot = activeSlots[middleIndex];
            }
            else
            {
                // 모두 비어있으면 맨 첫 번째 자원 슬롯 선택
                targetSlot = activeSlots[0];
            }

            currentSelectedSlot = targetSlot;
            // Selection goes through EventSystemSelecterManager, whose Selected stream also feeds
            // OnEventSystemSelect.
            MMPersistentSingleton<EventSystemSelecterManager>.Instance.Select(targetSlot.gameObject);
            UpdateBanButtonState();

            // When every active slot is empty, the first one is clicked once per draw; the flag
            // stops later highlights from clicking it again.
            if (!hasFilledSlot && !_hasAutoSelectedResourceGamble)
            {
                if (targetSlot.targetSkill == null)
                {
                    _hasAutoSelectedResourceGamble = true;
                    targetSlot.SlotClicked();
                }
            }
        }

        private void CreateSlots()
        {
            var newSkillSlot = Instantiate(slotPrefab);
            // New slots are parented under contentGrid with unit scale and start at the popup's
            // position, and the layout group then arranges them.
            newSkillSlot.transform.SetParent(contentGrid.transform);
            newSkillSlot.transform.localScale = Vector3.one;
            newSkillSlot.transform.position = transform.position;

            slotContainer.Add(newSkillSlot);
        }

        private void DrawSlot(int idx, SkillBaseSO skillData)
        {
            var targetSkillSlot = slotContainer[idx];

            // Renamed by index on every draw.
            targetSkillSlot.name = "Slot " + idx;

            targetSkillSlot.gameObject.SetActive(true);

            targetSkillSlot.SetUp(skillData);
            
            // 팝업이 열려있으면 슬롯 비활성화, 아니면 활성화
            if (skillChartPopup != null && skillChartPopup.IsOpen)
            {
                targetSkillSlot.DisableSlot();
            }
            else
            {
                targetSkillSlot.EnableSlot();
            }

            // 슬롯머신 팝업이 열려있으면 슬롯 비활성화, 아니면 활성화
            if (slotMachinePopup != null && slotMachinePopup.IsOpen)
            {
                targetSkillSlot.DisableSlot();
            }
            else
            {
                targetSkillSlot.EnableSlot();
            }
        }

        /// <summary>
        /// 모든 슬롯을 비활성화합니다.
        /// </summary>
        private void DisableSlots()
        {
            if(slotContainer == null)
            {
                return;
            }
            // Reaches every slot, hidden ones too.
            foreach (var slot in slotContainer)
            {
                slot.DisableSlot();
            }
        }

        /// <summary>
        /// 모든 슬롯을 활성화합니다.
        /// </summary>
        private void EnableSlots()
        {
            if (slotContainer == null)
            {
                return;
            }
            foreach (var slot in slotContainer)
            {
                slot.EnableSlot();
            }

            // 마지막으로 선택하고 있던 슬롯 선택
            MMPersistentSingleton<EventSystemSelecterManager>.Instance.Select(currentSelectedSlot?.gameObject);
        }


        /// <summary>
        /// 현재 선택된 슬롯이 비활성화 상태면 아무 일도 일어나지 않음.
        /// </summary>
        public void ClickCurrentSelectedSlot()
        {
            // Ignored while the chart or slot machine popup is open, and when no slot is selected.
            if (skillChartPopup != null && skillChartPopup.IsOpen)
            {
                return;
            }

            if (slotMachinePopup != null && slotMachinePopup.IsOpen)
            {
                return;
            }

            if (currentSelectedSlot != null)
            {
                currentSelectedSlot.SlotClicked();
            }
        }
    }
}
