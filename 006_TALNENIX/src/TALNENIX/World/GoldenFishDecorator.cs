/*
 * Relic effect that raises four hero stats together on activation, through the hero reached via
 * the HeroManager singleton. The four modifiers share the GoldenFish relic name as their key and
 * differ only in the stat ID they target.
 */
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Manager;
using Dradaria;

namespace TALNENIX.World
{
    public class GoldenFishDecorator : BaseRelicActorDecorator
    {
        public GoldenFishDecorator(RelicActor relicActor) : base(relicActor)
        {
        }

        /// <summary>
        /// Adds 0.1 to each of health, armour, attack power and ability haste multipliers, all
        /// under the GoldenFish key.
        /// </summary>
        public override void Active()
        {
            D.Log("황금 물고기");
            // The hero is looked up through HeroManager.Instance on each call, so a hero must
            // already exist when Active runs.
            HeroManager.Instance.Hero.runtimeStats.SetModifier(HeroStat.HEALTH_DEF_ID,
                RelicType.GoldenFish.ToString(), OperatorType.MultiplyAdd, 0.1f);
            HeroManager.Instance.Hero.runtimeStats.SetModifier(HeroStat.ARMOUR_DEF_ID,
                RelicType.GoldenFish.ToString(), OperatorType.MultiplyAdd, 0.1f);
            HeroManager.Instance.Hero.runtimeStats.SetModifier(HeroStat.ATTACK_POWER_DEF_ID,
                RelicType.GoldenFish.ToString(), OperatorType.MultiplyAdd, 0.1f);
            HeroManager.Instance.Hero.runtimeStats.SetModifier(HeroStat.ABILITY_HASTE_DEF_ID,
                RelicType.GoldenFish.ToString(), OperatorType.MultiplyAdd, 0.1f);
        }
    }
}
