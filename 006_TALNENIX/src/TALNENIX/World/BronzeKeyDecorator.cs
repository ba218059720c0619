/*
 * Relic effect for the bronze key; its Active override changes no hero stat.
 */
using Dradaria;

namespace TALNENIX.World
{
    public class BronzeKeyDecorator : BaseRelicActorDecorator
    {
        public BronzeKeyDecorator(RelicActor relicActor) : base(relicActor)
        {
        }

        public override void Active()
        {
            D.Log("청동 열쇠");
        }
    }
}
