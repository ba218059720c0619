/*
 * Relic effect that, when activated, adds a 0.1 MultiplyAdd modifier to the hero's attack power
 * stat, using the BlackCrystal relic name as the modifier key.
 */
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Manager;
using Dradaria;

namespace TALNENIX.World
{
    public class BlackCrystalDecorator : BaseRelicActorDecorator
    {
        public BlackCrystalDecorator(RelicActor relicActor) : base(relicActor)
        {
        }

        public override void Active()
        {
            D.Log("흑수정");
            HeroManager.Instance.Hero.runtimeStats.SetModifier(HeroStat.ATTACK_POWER_DEF_ID,
                RelicType.BlackCrystal.ToString(), OperatorType.MultiplyAdd, 0.1f);
        }
    }
}
