/*
 * A relic decorator whose activation only writes a fixed message to the log.
 */
using Dradaria;

namespace TALNENIX.World
{
    public class GoldenKeyDecorator : BaseRelicActorDecorator
    {
        public GoldenKeyDecorator(RelicActor relicActor) : base(relicActor)
        {
        }

        public override void Active()
        {
            D.Log("황금 열쇠");
        }
    }
}
