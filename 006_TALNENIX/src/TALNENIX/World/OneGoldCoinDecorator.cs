/*
 * Relic effect for the gold coin; its Active override changes no hero stat.
 */
using Dradaria;

namespace TALNENIX.World
{
    public class OneGoldCoinDecorator : BaseRelicActorDecorator
    {
        public OneGoldCoinDecorator(RelicActor relicActor) : base(relicActor)
        {
        }

        public override void Active()
        {
            D.Log("금화 한 닢");
        }
    }
}
