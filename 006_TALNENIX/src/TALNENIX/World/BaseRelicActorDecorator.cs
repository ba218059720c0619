/*
 * Base for relic effects: holds the owning RelicActor and has a virtual Active that each relic
 * subclass overrides with its effect.
 */
using Dradaria;

namespace TALNENIX.World
{
    public class BaseRelicActorDecorator
    {
        protected RelicActor _decoratedActor;

        public BaseRelicActorDecorator(RelicActor relicActor)
        {
            _decoratedActor = relicActor;
        }

        public virtual void Active()
        {
            D.Log("Relic 효과 발동");
        }
    }
}
