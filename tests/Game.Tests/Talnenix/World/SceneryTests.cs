using System.Linq;
using TALNENIX.Manager;
using TALNENIX.World;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.World
{
    public class SceneryTests : ArenaTest
    {
        static Sprite Frame() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);

        /// <summary>The scene's effect pool: two sprite effects and one particle effect in its ten slots each.</summary>
        static VFXPoolManager Pool()
        {
            var go = new GameObject("VFX");
            go.SetActive(false);
            var pool = go.AddComponent<VFXPoolManager>();
            T Effect<T>(string name) where T : Component
            {
                var child = new GameObject(name);
                child.transform.SetParent(go.transform);
                return child.AddComponent<T>();
            }
            (pool.spriteVFXPool[0], pool.spriteVFXPool[1], pool.particleVFXPool[0]) = (Effect<SpriteVFX>("Sprite0"), Effect<SpriteVFX>("Sprite1"), Effect<ParticleVFX>("Particle0"));
            go.SetActive(true);
            return pool;
        }

        [Fact]
        public void J34_Core30_An_enemy_spawn_plays_a_pooled_sprite_effect_through_its_frames_and_a_particle_effect_returns_after_its_duration()
        {
            var slime = Fighter("Slime");
            var pool = Pool();
            Arena();
            var frames = new[] { Frame(), Frame(), Frame() };
            EnemyManager.Instance.SpawnVfxSprites = frames;
            Spawn(slime, new Vector2(40, 20));

            var effect = pool.spriteVFXPool.Single(v => v != null && !v.isAvailableInPool);
            Assert.True(effect.spriteRenderer.enabled);
            Assert.Equal(new Vector3(40, 20), effect.transform.position);
            Engine.RunSeconds(0.1f);
            Assert.Contains(effect.spriteRenderer.sprite, frames);
            Engine.RunSeconds(0.4f);
            Assert.True(effect.isAvailableInPool);
            Assert.False(effect.spriteRenderer.enabled);

            var burst = VFXPoolManager.Instance.GetFreeParticleVFX();
            var template = new GameObject("Template").AddComponent<ParticleSystem>();
            var main = template.main;
            main.duration = 0.3f;
            burst.CopyParticlesFrom(template);
            burst.Play(new Vector3(1, 2), Vector3.zero);
            Assert.Null(VFXPoolManager.Instance.GetFreeParticleVFX());
            Assert.True(burst.particleSystem.isPlaying);
            Engine.RunSeconds(0.4f);
            Assert.False(burst.particleSystem.isPlaying);
            Assert.Same(burst, VFXPoolManager.Instance.GetFreeParticleVFX());
        }
    }
}
