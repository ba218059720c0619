/*
 * Keeps a lookup of hero data built from a serialized hero collection, creates at most one actor
 * per hero type on first use, and switches which actor is active and player-controlled. The
 * SelectedHero reactive property holds the current type and actor. SelectHero reads it to disable
 * the previous actor, then writes the new one and passes it to LevelManager's player slot 0, local
 * storage and a HeroSwap event. The dictionaries are built in InitializeSingleton, so CreateHero
 * and SelectHero need that step to have run with heroSet assigned; only the lookups rebuild
 * lazily.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.World;
using R3;
using UnityEngine;
using Object = UnityEngine.Object;
using R3.Triggers;
using TALNENIX.Model;
using MoreMountains.InventoryEngine;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;


namespace TALNENIX.Manager
{
    public class CharacterManager : MMSingleton<CharacterManager>
    {
        // ScriptableObject Model
        public HeroCollection heroSet;
        private Dictionary<HeroType, HeroSO> _heroDict;
        private Dictionary<HeroType, HeroActor> _heroObjDict;
        public Dictionary<HeroType, HeroSO> HeroDict => _heroDict;
        /// <summary>
        /// Starts with its value default until the hero dictionary is built, which sets Yuri with
        /// no actor.
        /// </summary>
        public ReactiveProperty<HeroInfo> SelectedHero { get; } = new();

        public struct HeroInfo
        {
            public HeroType Type;
            public HeroActor Actor;
        }

        public HeroInfo CurrentHero => SelectedHero.Value;
        /// <summary>
        /// Falls back to the origin while no actor is bound, which is the case from initialization
        /// until the first SelectHero.
        /// </summary>
        public Vector2 CurrentHeroPosition => CurrentHero.Actor == null
            ? Vector2.zero
            : CurrentHero.Actor.transform.position;

        protected override void InitializeSingleton()
        {
            base.InitializeSingleton();
            CreateHeroDictionary();
        }

        private void CreateHeroDictionary()
        {
            if (heroSet == null) return;
            _heroDict = new Dictionary<HeroType, HeroSO>();
            foreach (var hero in heroSet.heroes)
            {
                // TryAdd keeps the first entry when two collection entries share a type; later
                // duplicates are skipped.
                _heroDict.TryAdd(hero.type, hero);
            }

            _heroObjDict = new Dictionary<HeroType, HeroActor>();

            SelectedHero.Value = new HeroInfo()
            {
                Type = HeroType.Yuri,
                Actor = null
            };
        }

        /// <summary>
        /// Does nothing for a type that already has an actor, so a second call neither moves nor
        /// replaces it.
        /// </summary>
        public void CreateHero(HeroType type, Vector3 position)
        {
            if (_heroObjDict.ContainsKey(type)) return;
            var hero = Object.Instantiate(GetHeroPrefab(type), transform);
            hero.transform.position = position;
            // The new actor stays inactive until SelectHero enables it, so creating a hero never
            // puts a second controllable actor in the scene.
            hero.gameObject.SetActive(false);
            _heroObjDict.TryAdd(type, hero);
        }

        public void SelectHero(HeroType type = HeroType.Yuri)
        {
            if (SelectedHero.Value.Actor)
            {
                DisableHero(SelectedHero.Value.Actor);
            }

            // The spawn position is picked with increasing priority: origin, then the level's
            // initial spawn point, then HeroManager's current hero position. With both present,
            // the new actor appears where the existing hero stands.
            if (!_heroObjDict.ContainsKey(type))
            {
                var initPos = Vector3.zero;
                if (MMSingleton<LevelManager>.Instance.InitialSpawnPoint)
                {
                    initPos = MMSingleton<LevelManager>.Instance.InitialSpawnPoint.transform.position;
                }

                if (HeroManager.Instance.Hero)
                {
                    initPos = HeroManager.Instance.Hero.transform.position;
                }

                CreateHero(type, initPos);
            }

            SelectedHero.Value = new HeroInfo()
            {
                Type = type,
                Actor = _heroObjDict[type],
            };

            var hero = SelectedHero.Value.Actor;
            EnableHero(hero);


            // The selected actor always takes index 0, replacing whatever was there rather than
            // adding another player.
            if (MMSingleton<LevelManager>.Instance.Players.Count > 0)
            {
                MMSingleton<LevelManager>.Instance.Players[0] = SelectedHero.Value.Actor;
            }
            else
            {
                MMSingleton<LevelManager>.Instance.Players.Add(SelectedHero.Value.Actor);
            }

            // CurrentHero was just assigned above, so the stored value equals the type argument.
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(
                LocalSaveKey.LAST_SELECTED_HERO_TYPE,
                MMSingleton<CharacterManager>.Instance.CurrentHero.Type);

            HeroEvent.Trigger(HeroEventTypes.HeroSwap, hero);
        }

        public void StartHero()
        {
            // Works on HeroManager's hero, not on SelectedHero, so it assumes those two refer to
            // the same actor.
            var hero = MMSingleton<HeroManager>.Instance.Hero;
            if (hero == null)
            {
                Dradaria.D.Warn("HeroManager.Instance.Hero is null");
                return;
            }

            hero.SetInputManager();
            MMCameraEvent.Trigger(MMCameraEventTypes.SetTargetCharacter, hero);
            MMCameraEvent.Trigger(MMCameraEventTypes.StartFollowing);
        }

        public void MoveHero(Vector3 position)
        {
            if (SelectedHero.Value.Actor == null)
            {
                return;
            }

            SelectedHero.Value.Actor.transform.position = position;
        }

        private void DisableHero(HeroActor actor)
        {
            // Before deactivating, the actor is switched to AI and detached from input, and its
            // input is reset.
            actor.CharacterType = Character.CharacterTypes.AI;
            actor.SetInputManager(null);
            actor.ResetInput();
            actor.gameObject.SetActive(false);
        }

        private void EnableHero(HeroActor actor)
        {
            actor.CharacterType = Character.CharacterTypes.Player;
            actor.gameObject.SetActive(true);
        }

        // --- Helper methods for managing hero data
        private HeroActor GetHeroPrefab(HeroType type) => GetHeroSO(type).prefab;

        /// <summary>
        /// Returns null for a type with no entry.
        /// </summary>
        public HeroSO GetHeroSO(HeroType type)
        {
            if (_heroDict == null)
            {
                CreateHeroDictionary();
            }

            HeroSO hero;
            _heroDict.TryGetValue(type, out hero);
            return hero;
        }

        /// <summary>
        /// A hero counts as valid when it has an entry and either has no isEnable object or that
        /// object reports enabled. For example, an entry whose isEnable is unset is valid, and one
        /// whose IsEnable is false is not.
        /// </summary>
        public bool CheckIsValidHero(HeroType type)
        {
            if (_heroDict == null)
            {
                CreateHeroDictionary();
            }

            if (_heroDict == null)
            {
                return false;
            }

            if (!_heroDict.ContainsKey(type))
            {
                return false;
            }

            var isEnable = _heroDict[type].isEnable;
            return !isEnable || isEnable.IsEnable;
        }

        /// <summary>
        /// Does not build the dictionary lazily, so it expects initialization to have run. Unknown
        /// types and heroes without an isEnable object are left unchanged.
        /// </summary>
        public void UnlockHero(HeroType type, bool isUnlock)
        {
            if (_heroDict.TryGetValue(type, out var hero))
            {
                var isEnable = hero.isEnable;
                if (isEnable)
                {
                    isEnable.IsEnable = isUnlock;
                }
            }
        }
    }
}
