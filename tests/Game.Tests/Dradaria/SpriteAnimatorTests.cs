using System.Linq;
using Dradaria.SpriteAnimators;
using R3;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Dradaria
{
    public class SpriteAnimatorTests : EngineTest
    {
        [Fact]
        public void StepsThroughFramesAtItsFpsAndReportsTheEndOfAOneShot()
        {
            var frames = Enumerable.Range(0, 3).Select(_ => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToList();
            var attack = new SpriteAnimation { Name = "Attack", Frames = frames, FPS = 10f, SpriteAnimationType = SpriteAnimationType.Once };
            var set = ScriptableObject.CreateInstance<SpriteAnimationObject>();
            set.SpriteAnimations.Add(attack);
            var animator = new GameObject("Hero", typeof(SpriteAnimator)).GetComponent<SpriteAnimator>();
            Set(animator, "animationObject", set);
            SpriteAnimation completed = null;
            animator.OnAnimationComplete.Subscribe(a => completed = a);

            animator.Play("Attack");
            Assert.Same(frames[0], animator.SpriteRenderer.sprite);
            // At 10 FPS each frame lasts 0.1 s. Three steps of 0.05 reach 0.15 s, which is frame
            // 1, and two more reach 0.25 s, which is frame 2.
            Engine.Run(3, 0.05f);
            Assert.Same(frames[1], animator.SpriteRenderer.sprite);
            Engine.Run(2, 0.05f);
            Assert.Same(frames[2], animator.SpriteRenderer.sprite);
            Assert.Null(completed);
            // At 0.35 s frame 2 has had its full 0.1 s, so the one-shot reports its end and holds
            // the last frame.
            Engine.Run(2, 0.05f);
            Assert.Same(attack, completed);
            Assert.Same(frames[2], animator.SpriteRenderer.sprite);
        }
    }
}
