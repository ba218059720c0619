/*
 * Relic effect for the silver key; its Active override changes no hero stat.
 */
using Dradaria;

namespace TALNENIX.World
{
    public class SilverKeyDecorator : BaseRelicActorDecorator
    {
        public SilverKeyDecorator(RelicActor relicActor) : base(relicActor)
        {
        }

        public override void Active()
        {
            D.Log("은 열쇠");
        }
    }
}
