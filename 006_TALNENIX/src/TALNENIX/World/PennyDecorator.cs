/*
 * Relic effect for the penny; its Active override changes no hero stat.
 */
using Dradaria;

namespace TALNENIX.World
{
    public class PennyDecorator : BaseRelicActorDecorator
    {
        public PennyDecorator(RelicActor relicActor) : base(relicActor)
        {
        }

        public override void Active()
        {
            D.Log("은화 한 닢");
        }
    }
}
