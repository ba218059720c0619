using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// Skill tab page with the combination chart: the n-th chart slot under it shows the n-th
    /// composite recipe, its two ingredients looked up by type among the loots; spare slots hide.
    /// </summary>
    public class SkillChartSubPage : BaseSubPage
    {
        [SerializeField] private SkillLootSO compositeSkill;

        public override SubPageType Type => SubPageType.SkillChart;

        public override void OnShow()
        {
            base.OnShow();
            var recipes = compositeSkill.CompositeRecipes;
            var slots = GetComponentsInChildren<SkillChartSlot>(true);
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].gameObject.SetActive(i < recipes.Count);
                if (i < recipes.Count)
                {
                    slots[i].SetUp(FindSkill(recipes[i].RequiredTypes[0]), FindSkill(recipes[i].RequiredTypes[1]), recipes[i].ResultSkill);
                }
            }
        }

        private SkillBaseSO FindSkill(HeroSkillType type)
        {
            return compositeSkill.WeightedSkillLoots.FirstOrDefault(x => x.Skill != null && x.Skill.type == type)?.Skill;
        }
    }
}
