/*
 * Tests scene effects and scenery in an arena: pooled sprite and particle effects, the scrolling
 * floor, the door and path walk that wait for the enemies to die, and level bounds applied to
 * spawns and the camera. Helpers build a small effect pool, sprite frames, and a listener that
 * counts camera confiner events. Each test sets up its objects, advances the engine, and checks
 * positions, renderer state and flags.
 */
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
        /// <summary>
        /// Builds a 1x1 sprite to use as one animation frame or as the ground image.
        /// </summary>
        static Sprite Frame() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);

        /// <summary>The scene's effect pool: two sprite effects and one particle effect in its ten slots each.</summary>
        static VFXPoolManager Pool()
        {
            // The object starts inactive so the pool's components wake only after its slots are
            // filled.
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
        public void An_enemy_spawn_plays_a_pooled_sprite_effect_through_its_frames_and_a_particle_effect_returns_after_its_duration()
        {
            var slime = Fighter("Slime");
            var pool = Pool();
            Arena();
            var frames = new[] { Frame(), Frame(), Frame() };
            // These three frames are the sprites the enemy spawn effect plays through.
            EnemyManager.Instance.SpawnVfxSprites = frames;
            Spawn(slime, new Vector2(40, 20));

            // The spawn took exactly one sprite effect out of the pool, and that effect sits at
            // the spawn point.
            var effect = pool.spriteVFXPool.Single(v => v != null && !v.isAvailableInPool);
            Assert.True(effect.spriteRenderer.enabled);
            Assert.Equal(new Vector3(40, 20), effect.transform.position);
            Engine.RunSeconds(0.1f);
            // 0.1 seconds in, the effect shows one of the spawn frames.
            Assert.Contains(effect.spriteRenderer.sprite, frames);
            // After 0.5 seconds in all, the effect has finished, gone back to the pool and hidden
            // its renderer.
            Engine.RunSeconds(0.4f);
            Assert.True(effect.isAvailableInPool);
            Assert.False(effect.spriteRenderer.enabled);

            var burst = VFXPoolManager.Instance.GetFreeParticleVFX();
            var template = new GameObject("Template").AddComponent<ParticleSystem>();
            var main = template.main;
            // The burst copies this 0.3-second duration from the template.
            main.duration = 0.3f;
            burst.CopyParticlesFrom(template);
            burst.Play(new Vector3(1, 2), Vector3.zero);
            // The only particle slot is now busy, so the pool has nothing free to give.
            Assert.Null(VFXPoolManager.Instance.GetFreeParticleVFX());
            Assert.True(burst.particleSystem.isPlaying);
            // 0.4 seconds is past the 0.3-second duration, so the burst has stopped and is free
            // again.
            Engine.RunSeconds(0.4f);
            Assert.False(burst.particleSystem.isPlaying);
            Assert.Same(burst, VFXPoolManager.Instance.GetFreeParticleVFX());
        }

        [Fact]
        public void The_floor_shows_the_maps_ground_and_scrolls_its_texture_with_the_camera()
        {
            var ground = Frame();
            var scroller = new GameObject("Floor").AddComponent<DungeonFloorUVScroller>();
            scroller.target = scroller.gameObject.AddComponent<SpriteRenderer>();
            scroller.target.material = new Material((Shader)null);
            // The map's single ground sprite should appear on the floor loader's target.
            Arena(config => config.Map.GroundBaseSprites = new() { ground });
            Assert.Same(ground, DungeonFloorLoader.Instance.target.sprite);

            camera.transform.position = new Vector3(30, 40, -10);
            Engine.RunSeconds(0.1f);
            // The floor follows the camera in x and y but stays at z 0.
            Assert.Equal(new Vector3(30, 40, 0), scroller.transform.position);
            // Reads the material's stored property values to check the texture offsets.
            var offsets = (System.Collections.Generic.Dictionary<string, object>)Get(scroller.target.material, "properties");
            // The UV offsets equal the camera's x and y, 30 and 40.
            Assert.Equal((30f, 40f), ((float)offsets["_uvOffsetX"], (float)offsets["_uvOffsetY"]));
        }

        [Fact]
        public void While_enemies_live_the_door_and_the_walk_wait_then_the_door_opens_and_the_hero_is_walked_along_the_path()
        {
            var slime = Fighter("Slime");
            Arena();
            // An enemy left alive at (300, 300) keeps the door shut and the walk from starting.
            var enemy = Spawn(slime, new Vector2(300, 300));
            var door = new GameObject("Door").AddComponent<AnimatorTrigger>();
            (door.targetLayerMask, door.targetAnimator, door.animatorParam) = (1 << PlayerLayer, door.gameObject.AddComponent<Animator>(), "Open");
            var zone = new GameObject("Zone", typeof(BoxCollider2D)).AddComponent<FollowPath>();
            zone.MinDistanceToGoal = 5;
            // The path runs from the origin to (200, 0), and being within 5 units counts as
            // reaching a point.
            zone.PathElements.Add(new MoreMountains.Tools.MMPathMovementElement { PathElementPosition = Vector3.zero });
            zone.PathElements.Add(new MoreMountains.Tools.MMPathMovementElement { PathElementPosition = new Vector3(200, 0) });
            var walk = zone.gameObject.AddComponent<FollowPathZone>();
            walk.CharacterTypes = new() { MoreMountains.TopDownEngine.Character.CharacterTypes.Player };
            var hero = Hero.GetComponent<Collider2D>();

            // The hero enters both triggers while the enemy lives.
            door.SendMessage("OnTriggerEnter2D", hero);
            walk.OnTriggerEnter2D(hero);
            Engine.RunSeconds(0.5f);
            Assert.False(door.targetAnimator.GetBool("Open"));
            // Neither responds: the door stays shut and the hero has not moved, within 0.1 in x.
            Assert.Equal(0f, Hero.transform.position.x, 1);

            KillAll();
            // After the kill, one short step lets the scene settle before the hero enters again.
            Engine.RunSeconds(0.1f);
            door.SendMessage("OnTriggerEnter2D", hero);
            walk.OnTriggerEnter2D(hero);
            Assert.True(door.targetAnimator.GetBool("Open"));
            Engine.RunSeconds(0.5f);
            // During the walk the hero cannot use abilities.
            Assert.False(Hero.GetComponent<HeroSkillHandler>().AbilityPermitted);
            Engine.RunSeconds(2);
            // The hero ends near the path's last point at x 200, within 10 units.
            Assert.InRange(Hero.transform.position.x, 190f, 210f);
            Assert.True(walk.isDone);
            // Once the walk is done, ability use is allowed again and movement input is no longer
            // driven by the script.
            Assert.True(Hero.GetComponent<HeroSkillHandler>().AbilityPermitted);
            Assert.False(Hero.GetComponent<MoreMountains.TopDownEngine.CharacterMovement>().ScriptDrivenInput);
        }

        [Fact]
        public void The_level_bounds_set_at_the_dungeon_start_hold_spawned_enemies_and_the_camera()
        {
            var slime = Fighter("Slime");
            var confined = 0;
            // Counts each SetConfiner camera event raised while the arena starts.
            var listener = new CameraListener(() => confined++);
            Arena(level: l =>
            {
                var bounds = l.gameObject.AddComponent<LevelBoundsComponent>();
                // The level bounds are a 200 by 200 box, so x is held between -100 and 100.
                Set(bounds, "_levelBounds2D", bounds.gameObject.AddComponent<BoxCollider2D>().With(b => b.size = new Vector2(200, 200)));
                Set(l, "_levelBoundsComponent", bounds);
            });
            // The dungeon start set the camera confiner once.
            Assert.Equal(1, confined);

            // A spawn at x 500 is pulled back to the box edge at x 100, and its y of 50 is already
            // inside.
            Assert.Equal(new Vector3(100, 50), Spawn(slime, new Vector2(500, 50)).transform.position);
            listener.Dispose();
        }

        /// <summary>
        /// Registers with the event manager when built and removes itself on Dispose, calling the
        /// action for SetConfiner events only.
        /// </summary>
        sealed class CameraListener : MoreMountains.Tools.MMEventListener<MoreMountains.TopDownEngine.MMCameraEvent>, System.IDisposable
        {
            readonly System.Action onConfiner;
            public CameraListener(System.Action onConfiner)
            {
                this.onConfiner = onConfiner;
                MoreMountains.Tools.MMEventManager.AddListener(this);
            }
            public void OnMMEvent(MoreMountains.TopDownEngine.MMCameraEvent e)
            {
                if (e.EventType == MoreMountains.TopDownEngine.MMCameraEventTypes.SetConfiner) onConfiner();
            }
            public void Dispose() => MoreMountains.Tools.MMEventManager.RemoveListener(this);
        }
    }
}
