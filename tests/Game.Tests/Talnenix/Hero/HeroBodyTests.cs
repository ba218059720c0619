using TALNENIX.Manager;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.Hero
{
    /// <summary>The hero's body: movement, health, death and revival.</summary>
    public class HeroBodyTests : HeroTest
    {
        [Fact]
        public void The_stick_walks_the_hero_at_its_speed_until_the_level_bounds_hold_it()
        {
            Enter(setup: _ =>
            {
                var bounds = new GameObject("Bounds").AddComponent<LevelBoundsComponent>();
                var box = bounds.gameObject.AddComponent<BoxCollider2D>();
                box.size = new Vector2(20, 20);
                Set(bounds, "_levelBounds2D", box);
                Set(Object.FindObjectOfType<DungeonLevelManager>(true), "_levelBoundsComponent", bounds);
            });

            input.SetPrimaryMovement(Vector2.right);
            Engine.RunSeconds(1);
            Assert.InRange(Hero.transform.position.x, 5.8f, 6.1f);
            Assert.Equal(CharacterStates.MovementStates.Walking, Hero.MovementState.CurrentState);
            Engine.RunSeconds(1);
            Assert.Equal(10f, Hero.transform.position.x);
            input.SetPrimaryMovement(Vector2.zero);
            Engine.Step();
            Engine.Step();
            Assert.Equal(CharacterStates.MovementStates.Idle, Hero.MovementState.CurrentState);
        }
    }
}
