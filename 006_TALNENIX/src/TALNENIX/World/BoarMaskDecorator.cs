/*
 * Relic effect that, when activated, adds a 0.2 MultiplyAdd modifier to the hero's attack power
 * stat, using the BoarMask relic name as the modifier key.
 */
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Manager;
using Dradaria;

namespace TALNENIX.World
{
    public class BoarMaskDecorator : BaseRelicActorDecorator
    {
        public BoarMaskDecorator(RelicActor relicActor) : base(relicActor)
        {
        }

        public override void Active()
        {
            D.Log("멧돼지 가면");
            HeroManager.Instance.Hero.runtimeStats.SetModifier(HeroStat.ATTACK_POWER_DEF_ID,
                RelicType.BoarMask.ToString(), OperatorType.MultiplyAdd, 0.2f);
        }
    }
}
