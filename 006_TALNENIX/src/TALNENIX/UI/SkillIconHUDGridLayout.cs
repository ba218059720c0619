/*
 * Each frame, lays out the visible skill icons of the handler's equipped skills in one horizontal
 * row centered on this transform. Icons go left to right, with Space between neighbors.
 */
using System.Linq;
using TALNENIX.World;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    public class SkillIconHUDGridLayout : MonoBehaviour
    {
        public HeroSkillHandler SkillHandler;
        public float Space = 2f;
        
        private void Update()
        {
            if (SkillHandler == null)
                return;
            
            if (SkillHandler.equippedSkills.Count == 0)
                return;

            var ret = SkillHandler.equippedSkills
                .Where(x => x != null).ToList().Select(x => x.SkillIconHUD)
                .Where(x => x != null && x.IsVisible).ToList();

            var totalWidth = ret.Select(x => x.cellWidth).Sum();
            // Starts at the left edge: half the total width including gaps, negated. For example,
            // widths 10 and 20 with Space 2 give -16, and the centers land at -11 and 6.
            float curWidth = -(totalWidth + Space * (ret.Count - 1)) * 0.5f;
            for (var index = 0; index < ret.Count; index++) {
                var skill = ret[index];
                curWidth += skill.cellWidth * 0.5f;
                skill.transform.localPosition = new Vector3(curWidth, 0f, 0f);

                curWidth += skill.cellWidth * 0.5f + Space;
            }
        }
    }
}
