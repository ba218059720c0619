/*
 * Declares a tutorial hero type that adds nothing to HeroActor.
 */
namespace TALNENIX.World
{
    public class TutorialHeroActor : HeroActor
    {
    }
}
