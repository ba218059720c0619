/*
 * Displays the composite skill chart: each child of root is a cell, and cell i shows composite
 * recipe i from compositeSkill as its two required skills plus the result. Awake collects the
 * cells and builds a lookup from skill type to skill asset out of the weighted loot list. Every
 * OnEnable redraws the cells from that lookup. Opening is refused while the story-mode slot
 * machine popup is open.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace TALNENIX.UI
{
    public class SkillChartPopup : BasePopup
    {
        /// <summary>
        /// The direct children of root, in hierarchy order, are the chart cells.
        /// </summary>
        [SerializeField] private GameObject root;
        
        [SerializeField] private SkillLootSO compositeSkill;

        // 다이어그램에서 보여지는 슬롯들(오브젝트)
        private List<GameObject> cellObjects;

        // 타입별로 SO를 조회하기 위한 캐시
        private Dictionary<HeroSkillType, SkillBaseSO> skillTypeToSO;

        private BasePopup slotMachinePopup;

        protected override void Awake()
        {
            base.Awake();

            cellObjects = new List<GameObject>();
            foreach(Transform t in root.transform)
            {
                cellObjects.Add(t.gameObject);
            }
            
            skillTypeToSO = new Dictionary<HeroSkillType, SkillBaseSO>();
            if (compositeSkill != null && compositeSkill.WeightedSkillLoots != null)
            {
                foreach (var item in compositeSkill.WeightedSkillLoots)
                {
                    // The first skill for each type wins; null entries and later duplicates are
                    // skipped.
                    if (item.Skill != null && !skillTypeToSO.ContainsKey(item.Skill.type))
                    {
                        skillTypeToSO.Add(item.Skill.type, item.Skill);
                    }
                }
            }
        }

        protected void OnEnable()
        {
            DrawSkillChart();
        }

        public override void Open()
        {
            // slotMachinePopup이 열려 있는 경우 도감 팝업 열지 않음
            slotMachinePopup = PopupManager.GetPopup(PopupType.StoryModeSlotMachinePopup);
            if (slotMachinePopup != null && slotMachinePopup.IsOpen)
            {
                return;
            }

            base.Open();
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// 도감 정보 갱신
        /// </summary>
        private void DrawSkillChart()
        {
            List<SkillCompositeRecipe> composites = compositeSkill.CompositeRecipes;

            for (int i = 0; i < cellObjects.Count; i++)
            {
                GameObject slotObj = cellObjects[i];
                
                // Cells past the recipe count are hidden and recipes past the cell count are not
                // drawn; for example 10 cells and 7 recipes show cells 0–6.
                if (i < composites.Count)
                {
                    SkillCompositeRecipe recipe = composites[i];
                    slotObj.SetActive(true);

                    SkillBaseSO req1SO = null;
                    SkillBaseSO req2SO = null;
                    
                    // Each recipe needs at least two required types; a type absent from the loot
                    // list passes null to the slot.
                    skillTypeToSO.TryGetValue(recipe.RequiredTypes[0], out req1SO);
                    skillTypeToSO.TryGetValue(recipe.RequiredTypes[1], out req2SO);

                    SkillChartSlot slot = slotObj.GetComponent<SkillChartSlot>();
                    if (slot != null)
                    {
                        slot.SetUp(req1SO, req2SO, recipe.ResultSkill);
                    }
                }
                else
                {
                    slotObj.SetActive(false);
                }
            }
        }
    }
}
