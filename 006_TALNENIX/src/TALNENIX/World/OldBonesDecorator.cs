/*
 * Relic effect that, when activated, adds a 0.1 MultiplyAdd modifier to the hero's health stat,
 * using the OldBones relic name as the modifier key.
 */
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Manager;
using Dradaria;

namespace TALNENIX.World
{
    public class OldBonesDecorator : BaseRelicActorDecorator
    {
        public OldBonesDecorator(RelicActor relicActor) : base(relicActor)
        {
        }

        public override void Active()
        {
            D.Log("오래된 뼈");
            HeroManager.Instance.Hero.runtimeStats.SetModifier(HeroStat.HEALTH_DEF_ID,
                RelicType.OldBones.ToString(), OperatorType.MultiplyAdd, 0.1f);
        }
    }
}
