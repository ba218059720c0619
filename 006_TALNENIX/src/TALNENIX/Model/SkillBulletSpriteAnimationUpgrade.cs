/*
 * Tells the target skill to use AnimationName as its runtime bullet animation when the upgrade is
 * applied.
 */
using UnityEngine;

using TALNENIX.World;

namespace TALNENIX.Model {
    public class SkillBulletSpriteAnimationUpgrade : BaseSkillUpgrade {
        public string AnimationName = "";
        public override void ActiveSkillUpgrade(HeroSkillHandler skillHandler, HeroSkill targetSkill) {
            targetSkill.SetRuntimeBulletAnimation(AnimationName);
        }
    }
}
