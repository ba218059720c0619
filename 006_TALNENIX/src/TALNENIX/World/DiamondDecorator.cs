/*
 * Relic effect that, when activated, adds a 0.1 MultiplyAdd modifier to the hero's armour stat,
 * using the Diamond relic name as the modifier key.
 */
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Manager;
using Dradaria;

namespace TALNENIX.World
{
    public class DiamondDecorator : BaseRelicActorDecorator
    {
        public DiamondDecorator(RelicActor relicActor) : base(relicActor)
        {
        }

        public override void Active()
        {
            D.Log("다이아몬드");
            HeroManager.Instance.Hero.runtimeStats.SetModifier(HeroStat.ARMOUR_DEF_ID,
                RelicType.Diamond.ToString(), OperatorType.MultiplyAdd, 0.1f);
        }
    }
}
