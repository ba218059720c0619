/*
 * Relic effect that, when activated, adds a 0.1 MultiplyAdd modifier to the hero's ability haste
 * stat, using the Pearl relic name as the modifier key.
 */
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Manager;
using Dradaria;

namespace TALNENIX.World
{
    public class PearlDecorator : BaseRelicActorDecorator
    {
        public PearlDecorator(RelicActor relicActor) : base(relicActor)
        {
        }

        public override void Active()
        {
            D.Log("진주");
            HeroManager.Instance.Hero.runtimeStats.SetModifier(HeroStat.ABILITY_HASTE_DEF_ID,
                RelicType.Pearl.ToString(), OperatorType.MultiplyAdd, 0.1f);
        }
    }
}
