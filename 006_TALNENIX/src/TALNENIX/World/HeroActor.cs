/*
 * Drives the player hero on top of the Character base class. Awake builds the experience and stat
 * containers from the hero's data asset and subscribes to the NPC, equipment and artifact
 * collections, so each add or remove sets or clears keyed stat modifiers, while changes to the
 * health, armour and movement-speed records are copied onto the health and movement components.
 * OnEnable registers event listeners and calls SetUp to layer stats and load equipped items; one
 * frame later it equips default skills and restores a cached dungeon state or refills health.
 * ApplyModifier and RemoveModifier must build identical ids for removal to work.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Welnoria;
using Welnoria.Attributes;
using Dradaria;
using Dradaria.Inputs;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using ObservableCollections;
using ObservableCollections.R3;
using R3;
using R3.Triggers;
using UnityEngine;
using UnityEngine.Assertions;
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.Manager;
using TALNENIX.Scenes;
using Constant = TALNENIX.Common.Constant;

#endregion

namespace TALNENIX.World
{
    /// <summary>
    /// AddRelic, AddCurse and AddShine have to be called before OnEnable runs SetUp, because SetUp
    /// is the only place in this class that activates the stored actors.
    /// </summary>
    public class HeroActor : Character
    {
        /// <summary>
        /// Must be assigned before Awake, which reads ExpConfig, DungeonGlobalConfig and stats from
        /// it; when it is null, OnEnable skips SetUp and the delayed skill and health setup.
        /// </summary>
        [SerializeField] private HeroSO _heroData;
        public HeroSO HeroData => _heroData;
        /// <summary>
        /// Source of the runtime and initial data objects that LoadRuntimeNpc,
        /// LoadRuntimeEquipments, LoadRuntimeArtifacts and ApplyHeroStatsLoot query by type.
        /// </summary>
        public DataLibrary inventory;

        /// <summary>
        /// Looked up with FindAbility in Awake when the inspector leaves it empty; its equipped
        /// skill list seeds the skill loot manager and is what CreateInfinityHeroState saves.
        /// </summary>
        public HeroSkillHandler skillHandler;
        public HeroMagneticEnabler magneticEnabler;
        public HeroAimIndicator aimIndicator;
        /// <summary>
        /// Optional ability that ProcessAbilities and UpdateAnimators tick by hand only while it is
        /// enabled; OnDisable stops its power-up.
        /// </summary>
        public GoldFishPower goldFishPower;

        /// <summary>
        /// The level-up feedback is awaited and replayed by WaitForLevelUpFeedbackEnd; the three
        /// dungeon feedbacks below are picked by ProcessDungeonClearEventSound.
        /// </summary>
        public MMF_Player OnHeroLevelUpFeedback;
        public MMF_Player OnDungeonClearFeedback;
        public MMF_Player OnDungeonFailFeedback;
        public MMF_Player OnDungeonEnterFeedback;

        public RuntimeSkillLoot skillLoot = new();
        /// <summary>
        /// Replaced in Awake, and every record subscription made there binds to that replacement
        /// instance, so assigning a new container later would leave those subscriptions on the old
        /// one.
        /// </summary>
        public RuntimeStatsContainer runtimeStats = new();
        /// <summary>
        /// Add and remove notifications on these three collections, subscribed in Awake, are what
        /// apply and clear the matching stat modifiers, so items should enter and leave through Add
        /// and Remove.
        /// </summary>
        public ObservableList<NpcData> runtimeNpcCollection = new();
        public ObservableList<EquipmentData> runtimeEquipmentCollection = new();
        public ObservableList<ArtifactData> runtimeArtifactCollection = new();
        /// <summary>
        /// Created in Awake; LoadExp, OnDungeonExpEvent, CreateInfinityHeroState and the experience
        /// callbacks read or update it.
        /// </summary>
        public HeroRuntimeExp runtimeExp;

        /// <summary>
        /// Keyed by type, so the Add methods keep the first actor of each type and ignore later
        /// ones, since TryAdd never overwrites an existing key.
        /// </summary>
        public Dictionary<RelicType, RelicActor> relicActors = new();
        public Dictionary<CurseType, CurseActor> curseActors = new();
        /// <summary>
        /// Holds CurseActor instances like curseActors, but ApplyShine activates them through
        /// ActiveShine instead of ActiveCurse.
        /// </summary>
        public Dictionary<CurseType, CurseActor> shineActors = new();

        /// <summary>
        /// Emitted in OnEnable right after the HeroReady event and before SetUp, and only when hero
        /// data is assigned.
        /// </summary>
        public Subject<Unit> OnHeroReady { get; } = new();
        /// <summary>
        /// Reset to false on every OnEnable; nothing else in this class reads or writes it.
        /// </summary>
        public ReactiveProperty<bool> IsCheatImmuneToDamage { get; } = new(false);
        /// <summary>
        /// Each emission re-broadcasts every stat record through HeroStatEvent, so listeners
        /// receive the whole stat set after any single collection change.
        /// </summary>
        private readonly Subject<Unit> _onStatChanged = new();

        /// <summary>
        /// True only when a DungeonManager exists and local storage holds the cache key for its
        /// dungeon type; no manager, or any type other than Infinity or Adventure, yields false.
        /// The delayed step in OnEnable uses it to choose between restoring a save and refilling
        /// health.
        /// </summary>
        public bool needToLoadCachedState
        {
            get
            {
                var dungeonType = MMSingleton<DungeonManager>.HasInstance
                    ? MMSingleton<DungeonManager>.Instance.DungeonType
                    : DungeonCacheType.None;

                if (dungeonType == DungeonCacheType.Infinity)
                {
                    return MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Has(LocalSaveKey
                        .INFINITY_DUNGEON_CACHE);
                }

                if (dungeonType != DungeonCacheType.Adventure) return false;
                return MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Has(
                    LocalSaveKey
                        .ADVENTURE_DUNGEON_CACHE);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            runtimeExp = new HeroRuntimeExp(_heroData.ExpConfig, _heroData.DungeonGlobalConfig);
            runtimeStats = _heroData.stats.CreateRuntimeCopy();

            // Falls back to FindAbility only when no handler was assigned in the inspector;
            // UpdateAnimators reads skillHandler.enabled on every update.
            if (!skillHandler)
            {
                skillHandler = FindAbility<HeroSkillHandler>();
            }

            // Each record subscription reads the value as float or int according to
            // GetValue().isFloat, so an int health record of 120 reaches MaximumHealth as 120f.
            runtimeStats.Records[Constant.HeroStat.HEALTH_DEF_ID]
                .OnValueChanged.Subscribe(x =>
                {
                    // Only the maximum changes here; current health stays put, so raising the
                    // maximum from 100 to 150 leaves a hero at 80 health at 80.
                    var value = x.GetValue().isFloat ? x.GetFloat() : x.GetInt();

                    if (CharacterHealth != null)
                    {
                        CharacterHealth.MaximumHealth = value;
                    }
                }).AddTo(this);

            // Armour goes to SetArmour, which writes it as the flat damage reduction of every
            // resistance entry.
            runtimeStats.Records[Constant.HeroStat.ARMOUR_DEF_ID]
                .OnValueChanged.Subscribe(x =>
                {
                    var value = x.GetValue().isFloat ? x.GetFloat() : x.GetInt();
                    SetArmour(value);
                }).AddTo(this);

            // Speed goes to SetMovement, which sets WalkSpeed and resets the movement ability.
            runtimeStats.Records[Constant.HeroStat.MOVEMENT_SPEED_DEF_ID]
                .OnValueChanged.Subscribe(x =>
                {
                    var value = x.GetValue().isFloat ? x.GetFloat() : x.GetInt();
                    SetMovement(value);
                }).AddTo(this);

            // Each stat meta gets its own index suffix _0, _1 and so on, so two metas that touch
            // the same stat with the same modifier type don't overwrite each other under one id.
            runtimeNpcCollection.ObserveAdd().Subscribe(x => // 동적 로드 통해 NPC 추가시 반영
            {
                var npcData = x.Value;
                for (var i = 0; i < npcData.statMetas.Count; i++)
                {
                    var statMeta = npcData.statMetas[i];
                    ApplyModifier(npcData.guid, statMeta.Modifiers, $"_{i}");
                }

                _onStatChanged.OnNext(Unit.Default);
            }).AddTo(this);

            // Rebuilds the ids from the guid and meta index, so an NPC's statMetas must keep the
            // order they had when it was added for every modifier to be cleared.
            runtimeNpcCollection.ObserveRemove().Subscribe(x =>
            {
                var npcData = x.Value;
                for (var i = 0; i < npcData.statMetas.Count; i++)
                {
                    var statMeta = npcData.statMetas[i];
                    RemoveModifier(npcData.guid, statMeta.Modifiers, $"_{i}");
                }

                _onStatChanged.OnNext(Unit.Default);
            }).AddTo(this);

            // 장비가 추가될 때 적용 
            runtimeEquipmentCollection.ObserveAdd().Subscribe(x =>
            {
                var equipment = x.Value;
                // Items with no equipped slot are ignored, so adding an unequipped item to the
                // collection applies nothing.
                if (equipment == null || equipment.currentEquipped == EquipmentTypeTarget.None) return;
                // equipment base stat add
                var baseStat = equipment.GetBaseStat();
                if (baseStat?.Modifiers != null)
                {
                    // The guid is used both as the key and inside the suffix, so guid a1 with a
                    // Flat Health modifier yields the id a1_a1_Health_Flat; the level boost scales
                    // the value through GetValue.
                    ApplyModifier(
                        equipment.guid,
                        baseStat.Modifiers,
                        $"_{equipment.guid}",
                        equipment.GetLevelBoost()
                    );
                }

                // equipment passive stat add
                var equippedArtifacts = equipment.EquippedArtifacts;
                // Each non-null socketed artifact's own ApplyModifier is called, so those bonuses
                // follow the equipment in and out of the collection; null entries are skipped.
                if (equippedArtifacts != null)
                {
                    foreach (var artifact in equippedArtifacts)
                    {
                        artifact?.ApplyModifier();
                    }
                }
                
                _onStatChanged.OnNext(Unit.Default);
            }).AddTo(this);

            // Unlike the add handler this one does not check currentEquipped, so an item whose
            // slot was already cleared before removal still has its base modifiers and socketed
            // artifacts removed.
            runtimeEquipmentCollection.ObserveRemove().Subscribe(x =>
            {
                var equipment = x.Value;
                if (equipment == null) return;

                // equipment base stat remove
                var baseStat = equipment.GetBaseStat();
                if (baseStat?.Modifiers != null)
                {
                    // No level boost is passed, since RemoveModifier matches only by id and
                    // operator.
                    RemoveModifier(
                        equipment.guid,
                        baseStat.Modifiers,
                        $"_{equipment.guid}"
                    );
                }

                // equipment passive stat remove
                var equippedArtifacts = equipment.EquippedArtifacts;
                if (equippedArtifacts != null)
                {
                    foreach (var artifact in equippedArtifacts)
                    {
                        artifact?.RemoveModifier();
                    }
                }
                
                _onStatChanged.OnNext(Unit.Default);
            }).AddTo(this);

            // An artifact whose combined equipment exists but is not equipped is taken back out
            // one frame later instead of applying stats; an artifact with no combined equipment
            // falls through and applies its base stat.
            runtimeArtifactCollection.ObserveAdd().Subscribe(x =>
            {
                var artifactData = x.Value;
                if (artifactData == null) return;
                var equipment = artifactData.CombinedEquipment;
                if (equipment != null && equipment.currentEquipped == EquipmentTypeTarget.None)
                {
                    // Avoid modifying the collection while it is being enumerated.
                    _ = Observable.NextFrame().Subscribe(_ =>
                    {
                        // This deferred Remove also fires the remove handler below for the same
                        // artifact.
                        runtimeArtifactCollection.Remove(artifactData);
                    }).AddTo(this);
                    return;
                }

                // base stat add
                var baseStat = artifactData.baseStatMeta;
                if (baseStat?.Modifiers != null && baseStat.Modifiers != null)
                {
                    // Same doubled-guid id scheme as equipment: guid b2 with a PercentAdd
                    // AttackPower modifier yields b2_b2_AttackPower_PercentAdd.
                    ApplyModifier(
                        artifactData.guid,
                        baseStat.Modifiers,
                        $"_{artifactData.guid}",
                        artifactData.GetLevelBoost()
                    );
                }
                
                _onStatChanged.OnNext(Unit.Default);
            }).AddTo(this);

            runtimeArtifactCollection.ObserveRemove().Subscribe(x =>
            {
                var artifactData = x.Value;
                var baseStat = artifactData.baseStatMeta;
                // Uses the same id as the add handler, whether or not that artifact's modifiers
                // were ever applied.
                RemoveModifier(artifactData.guid, baseStat.Modifiers, $"_{artifactData.guid}");
                
                _onStatChanged.OnNext(Unit.Default);
            }).AddTo(this);

            // Fires one HeroStatEvent per record, so a single collection change raises as many
            // events as there are stats.
            _onStatChanged.Subscribe(_ =>
            {
                foreach (var record in runtimeStats.Records.Values)
                {
                    HeroStatEvent.Trigger(record);
                }
            }).AddTo(this);

            // Dungeon start lifts damage immunity and clear grants it; if no DungeonManager exists
            // at Awake these hooks are never added, even if one appears later.
            if (MMSingleton<DungeonManager>.HasInstance)
            {
                MMSingleton<DungeonManager>.Instance.OnDungeonStart.Subscribe(_ =>
                {
                    CharacterHealth.ImmuneToDamage = false;
                }).AddTo(this);
                MMSingleton<DungeonManager>.Instance.OnDungeonClear.Subscribe(_ =>
                {
                    CharacterHealth.ImmuneToDamage = true;
                }).AddTo(this);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            IsCheatImmuneToDamage.Value = false;

            // Events
            if (CharacterHealth != null)
            {
                // Death and hit handlers are attached only when CharacterHealth exists at enable
                // time, and OnDisable detaches them under the same check.
                CharacterHealth.OnDeath += OnDeath;
                CharacterHealth.OnHit += OnHit;
            }

            if (MMSingleton<DungeonManager>.HasInstance)
            {
                // The experience listener lives for one enable cycle, so re-enabling adds no second one.
                MMSingleton<DungeonManager>.Instance.OnDungeonExp.TakeUntil(this.OnDisableAsObservable()).Subscribe(OnDungeonExpEvent).AddTo(this);
            }

            // Each static registration here is matched by an Unregister in OnDisable, so a
            // disabled hero stops receiving these events.
            EquipmentEvent.Register(OnEquipmentEvent);
            ArtifactEvent.Register(OnArtifactEvent);
            ContractEvent.Register(OnContractEvent);
            HeroRuntimeExpEvent.Register(OnExpEvent);
            HeroStatsEvent.Register(OnHeroStatsEvent);
            DungeonClearEvent.Register(OnDungeonClearEvent);
            
            // HeroReady and OnHeroReady fire before SetUp, so listeners at that moment see
            // runtimeStats without the custom, upgrade and item modifiers.
            if (_heroData != null)
            {
                HeroEvent.Trigger(HeroEventTypes.HeroReady, this);
                OnHeroReady.OnNext(Unit.Default);
                SetUp();
            }

            // The delayed step runs one frame later and re-checks hero data and that the object is
            // still active, because it may have been disabled during the wait.
            UniTask.DelayFrame(1)
                .ContinueWith(() =>
                {
                    if (_heroData == null) return;
                    if (gameObject == null) return;
                    if (!gameObject.activeSelf) return;
                    // Default skills are added before the cached state, so the cache paths can
                    // skip default skills and add only the rest.
                    EquipDefaultSkills();

                    // A cached run restores health, skills and experience from storage; otherwise
                    // health is filled to the maximum that SetUp's modifiers produced.
                    if (needToLoadCachedState)
                    {
                        ApplyCachedHeroState();
                    }
                    else
                    {
                        CharacterHealth.ResetHealthToMaxHealth();
                        D.Log($"최대체력: {CharacterHealth.MaximumHealth}");
                    }

                    // The loot manager receives the skill assets equipped after default and cached
                    // skills were added, or null when there is no skill handler.
                    MMPersistentSingleton<HeroSkillLootManager>.Instance.Initialization(this,
                        skillHandler ? skillHandler.equippedSkills.Select(x => x.skillSo).ToList() : null);
                })
                .ToCoroutine();
        }

        /// <summary>
        /// Undoes each event registration from OnEnable and stops the gold fish power-up; Awake's
        /// subscriptions stay, because AddTo ties them to this object's lifetime rather than to
        /// enable cycles.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();

            if (CharacterHealth != null)
            {
                CharacterHealth.OnDeath -= OnDeath;
                CharacterHealth.OnHit -= OnHit;
            }

            if (goldFishPower)
            {
                goldFishPower.StopPowerUp();
            }

            EquipmentEvent.Unregister(OnEquipmentEvent);
            ArtifactEvent.Unregister(OnArtifactEvent);
            ContractEvent.Unregister(OnContractEvent);
            HeroRuntimeExpEvent.Unregister(OnExpEvent);
            HeroStatsEvent.Unregister(OnHeroStatsEvent);
            DungeonClearEvent.Unregister(OnDungeonClearEvent);
        }

        protected override void ProcessAbilities()
        {
            base.ProcessAbilities();

            // Runs the gold fish ability after the base abilities on each tick, only while that
            // component is enabled.
            if (goldFishPower && goldFishPower.enabled)
            {
                goldFishPower.ProcessAbility();
            }
        }

        protected override void UpdateAnimators()
        {
            base.UpdateAnimators();

            if (goldFishPower && goldFishPower.enabled)
            {
                goldFishPower.UpdateAnimator();
            }

            // A disabled skill handler still gets an animator update through
            // UpdateAnimatorWhenNotValid; skillHandler has to be non-null by this point.
            if (!skillHandler.enabled)
            {
                skillHandler.UpdateAnimatorWhenNotValid();
            }
        }

        protected override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Order matters: custom stats, upgrade stats and inventory items lay their modifiers
        /// first, then each record re-notifies so the Awake subscriptions update health, armour and
        /// speed, and relics, curses and shines are activated after that.
        /// </summary>
        private void SetUp()
        {
            if (magneticEnabler && magneticEnabler.enabled) magneticEnabler.Initialize(this);

            if (goldFishPower && goldFishPower.enabled)
            {
                goldFishPower.Initialize();
            }

            if (aimIndicator)
            {
                aimIndicator.Init(this);
            }

            ApplyHeroCustomStats();
            ApplyHeroStatsLoot();
            LoadRuntimeNpc();
            LoadRuntimeEquipments();
            LoadRuntimeArtifacts();
            
            // Forces each record to notify even if no modifier changed it, so the base values also
            // reach the health and movement components.
            foreach (var runtimeStat in runtimeStats.Records.Values)
            {
                runtimeStat.OnNext();
            }
            
            _onStatChanged.OnNext(Unit.Default);

            if (relicActors.Count > 0) ApplyRelic();
            if (curseActors.Count > 0) ApplyCurse();
            if (shineActors.Count > 0) ApplyShine();

            // The skill handler receives the same runtimeStats instance at the end of setup.
            if (skillHandler) skillHandler.HeroStats = runtimeStats;
        }

        public virtual void AddRelic(RelicActor relicActor)
        {
            relicActors.TryAdd(relicActor.relicData.type, relicActor);
        }

        public virtual void AddCurse(CurseActor curseActor)
        {
            curseActors.TryAdd(curseActor.curseData.type, curseActor);
        }

        /// <summary>
        /// Shines share the CurseActor type and CurseType key with curses but live in a separate
        /// dictionary, so one curse type can be stored both as a curse and as a shine.
        /// </summary>
        public virtual void AddShine(CurseActor curseActor)
        {
            shineActors.TryAdd(curseActor.curseData.type, curseActor);
        }

        /// <summary>
        /// HeroSO에 정의된 커스텀 스탯 수정자 적용
        /// </summary>
        private void ApplyHeroCustomStats()
        {
            // Ids come from the entry position and target stat, so the third entry targeting stat
            // hp becomes hero_custom_stat_2_hp, and a later SetUp on re-enable reuses the same
            // ids.
            int idx = 0;
            foreach (var customStat in _heroData.customStats)
            {
                var guid = $"hero_custom_stat_{idx}_{customStat.targetStatId}";
                runtimeStats.SetModifier(
                    customStat.targetStatId,
                    guid,
                    customStat.operation,
                    customStat.value
                );
                idx++;
            }
        }

        /// <summary>
        /// HeroStatsData에서 레벨별 업그레이드 스탯을 로드
        /// </summary>
        public void ApplyHeroStatsLoot()
        {
            // 인벤토리에서 HeroStatsData 찾기
            var statsData = inventory.GetAllRuntimeDataObjectsByType(typeof(HeroStatsData))
                .Cast<HeroStatsData>()
                .FirstOrDefault(x => x.HeroType == _heroData.type);

            // statsData is null when no inventory entry matches this hero's type, and
            // ApplyHeroStatsLootWithData then returns early.
            ApplyHeroStatsLootWithData(statsData);
        }

        /// <summary>
        /// HeroStatsData를 직접 받아서 업그레이드 스탯 적용
        /// </summary>
        private void ApplyHeroStatsLootWithData(HeroStatsData data)
        {
            if (data == null)
            {
                D.Warn($"HeroStatsData를 찾을 수 없습니다. HeroType: {_heroData.type}");
                return;
            }

            // 레벨별 업그레이드 스탯을 자동으로 처리
            data.ApplyUpgradeStatsToHero(this);

            var totalStatCount = data.GetTotalStatCount();
            if (totalStatCount > 0)
            {
                D.Log($"업그레이드 스탯 로드 완료: 전체 {totalStatCount}개 스탯");
                // The loop skips level 0 and only queries per-level counts; it changes no stats,
                // which ApplyUpgradeStatsToHero already applied above.
                for (var i = 0; i <= runtimeExp.currentLevel; i++)
                {
                    if (i == 0) continue;
                    var levelStatCount = data.GetStatCountForLevel(i);
                    if (levelStatCount > 0)
                    {
                        D.Log($"  레벨 {i}: {levelStatCount}개 스탯");
                    }
                }
            }
        }

        /// <summary>
        /// For each runtime NPC marked isBatched, adds the initial object found by its title and
        /// type, not the runtime object; the collection's add handler then applies its stat metas.
        /// </summary>
        private void LoadRuntimeNpc()
        {
            var dataObjects = inventory.GetAllRuntimeDataObjectsByType(typeof(NpcData));
            if (dataObjects == null) return;
            for (int i = 0, count = dataObjects.Count; i < count; i++)
            {
                var runtimeObject = dataObjects[i] as NpcData;
                if (runtimeObject.isBatched)
                {
                    var initialObject =
                        inventory.GetInitialDataObjectByTitle(runtimeObject.title, runtimeObject.GetType()) as
                            NpcData;
                    runtimeNpcCollection.Add(initialObject);
                }
            }
        }

        /// <summary>
        /// Adds each equipped item once, checking guid, so the call on a later OnEnable does not
        /// add items that are still in the collection.
        /// </summary>
        private void LoadRuntimeEquipments()
        {
            var dataObjects = inventory.GetAllRuntimeDataObjectsByType(typeof(EquipmentData));
            if (dataObjects == null) return;

            for (int i = 0, count = dataObjects.Count; i < count; i++)
            {
                var equip = dataObjects[i] as EquipmentData;
                if (equip == null || equip.currentEquipped == EquipmentTypeTarget.None) continue;
                if (runtimeEquipmentCollection.Any(e => e != null && e.guid == equip.guid)) continue;
                runtimeEquipmentCollection.Add(equip);
            }
        }

        /// <summary>
        /// Only artifacts whose combined equipment exists and is equipped are loaded, unlike the
        /// add handler, which also lets through an artifact with no combined equipment.
        /// </summary>
        private void LoadRuntimeArtifacts()
        {
            var dataObjects = inventory.GetAllRuntimeDataObjectsByType(typeof(ArtifactData));
            if (dataObjects == null) return;

            for (int i = 0, count = dataObjects.Count; i < count; i++)
            {
                var artifact = dataObjects[i] as ArtifactData;
                var equipment = artifact?.CombinedEquipment;
                if (equipment == null || equipment.currentEquipped == EquipmentTypeTarget.None) continue;

                if (runtimeArtifactCollection.Any(a => a != null && a.guid == artifact.guid)) continue;
                runtimeArtifactCollection.Add(artifact);
            }
        }

        /// <summary>
        /// Must derive op and id exactly as ApplyModifier does: Flat maps to Add, PercentAdd to
        /// MultiplyAdd, PercentMult to Multiply, and any other type falls back to Add. Target stat
        /// types outside the nine listed cases are ignored.
        /// </summary>
        private void RemoveModifier(string guid, List<StatModifierData> modifiers, string suffix = "")
        {
            foreach (var statModifierData in modifiers)
            {
                var op = OperatorType.Add;
                switch (statModifierData.StatType)
                {
                    case Welnoria.Stats.BasicModifierType.Flat:
                        op = OperatorType.Add;
                        break;
                    case Welnoria.Stats.BasicModifierType.PercentAdd:
                        op = OperatorType.MultiplyAdd;
                        break;
                    case Welnoria.Stats.BasicModifierType.PercentMult:
                        op = OperatorType.Multiply;
                        break;
                }

                // Id layout is guid, then suffix, then underscore, target stat, underscore,
                // modifier type; NPC guid n7 with suffix _0 on a Flat Health modifier gives
                // n7_0_Health_Flat.
                var id = $"{guid}{suffix}_{statModifierData.TargetStatType}_{statModifierData.StatType}";
                switch (statModifierData.TargetStatType)
                {
                    case StatTypes.Health:
                        runtimeStats.RemoveModifier(Constant.HeroStat.HEALTH_DEF_ID, id, op);
                        break;
                    case StatTypes.Armour:
                        runtimeStats.RemoveModifier(Constant.HeroStat.ARMOUR_DEF_ID, id, op);
                        break;
                    case StatTypes.AttackPower:
                        runtimeStats.RemoveModifier(Constant.HeroStat.ATTACK_POWER_DEF_ID, id, op);
                        break;
                    case StatTypes.MovementSpeed:
                        runtimeStats.RemoveModifier(Constant.HeroStat.MOVEMENT_SPEED_DEF_ID, id, op);
                        break;
                    case StatTypes.CriticalRate:
                        runtimeStats.RemoveModifier(Constant.HeroStat.CRITICAL_RATE_DEF_ID, id, op);
                        break;
                    case StatTypes.CriticalMultiplier:
                        runtimeStats.RemoveModifier(Constant.HeroStat.CRITICAL_MULTIPLIER_DEF_ID, id, op);
                        break;
                    case StatTypes.AbilityHaste:
                        runtimeStats.RemoveModifier(Constant.HeroStat.ABILITY_HASTE_DEF_ID, id, op);
                        break;
                    case StatTypes.DropRate:
                        runtimeStats.RemoveModifier(Constant.HeroStat.DROP_RATE_BONUS_DEF_ID, id, op);
                        break;
                    case StatTypes.HealthRecoveryRateBonus:
                        runtimeStats.RemoveModifier(Constant.HeroStat.HEALTH_RECOVERY_RATE_BONUS_DEF_ID, id, op);
                        break;
                }
            }
        }

        /// <summary>
        /// levelBoost defaults to 1 and is passed to each modifier's GetValue; NPCs use the default
        /// while equipment and artifacts pass their GetLevelBoost. The operator mapping and id
        /// layout match RemoveModifier.
        /// </summary>
        private void ApplyModifier(string guid, List<StatModifierData> modifiers, string suffix = "",
            float levelBoost = 1.0f)
        {
            foreach (var statModifierData in modifiers)
            {
                var op = OperatorType.Add;
                switch (statModifierData.StatType)
                {
                    case Welnoria.Stats.BasicModifierType.Flat:
                        op = OperatorType.Add;
                        break;
                    case Welnoria.Stats.BasicModifierType.PercentAdd:
                        op = OperatorType.MultiplyAdd;
                        break;
                    case Welnoria.Stats.BasicModifierType.PercentMult:
                        op = OperatorType.Multiply;
                        break;
                }

                var id = $"{guid}{suffix}_{statModifierData.TargetStatType}_{statModifierData.StatType}";
                switch (statModifierData.TargetStatType)
                {
                    case StatTypes.Health:
                        runtimeStats.SetModifier(Constant.HeroStat.HEALTH_DEF_ID, id, op,
                            statModifierData.GetValue(levelBoost));
                        break;
                    case StatTypes.Armour:
                        runtimeStats.SetModifier(Constant.HeroStat.ARMOUR_DEF_ID, id, op,
                            statModifierData.GetValue(levelBoost));
                        break;
                    case StatTypes.AttackPower:
                        runtimeStats.SetModifier(Constant.HeroStat.ATTACK_POWER_DEF_ID, id, op,
                            statModifierData.GetValue(levelBoost));
                        break;
                    case StatTypes.MovementSpeed:
                        runtimeStats.SetModifier(Constant.HeroStat.MOVEMENT_SPEED_DEF_ID, id, op,
                            statModifierData.GetValue(levelBoost));
                        break;
                    case StatTypes.CriticalRate:
                        runtimeStats.SetModifier(Constant.HeroStat.CRITICAL_RATE_DEF_ID, id, op,
                            statModifierData.GetValue(levelBoost));
                        break;
                    case StatTypes.CriticalMultiplier:
                        runtimeStats.SetModifier(Constant.HeroStat.CRITICAL_MULTIPLIER_DEF_ID, id, op,
                            statModifierData.GetValue(levelBoost));
                        break;
                    case StatTypes.AbilityHaste:
                        runtimeStats.SetModifier(Constant.HeroStat.ABILITY_HASTE_DEF_ID, id, op,
                            statModifierData.GetValue(levelBoost));
                        break;
                    case StatTypes.DropRate:
                        runtimeStats.SetModifier(Constant.HeroStat.DROP_RATE_BONUS_DEF_ID, id, op,
                            statModifierData.GetValue(levelBoost));
                        break;
                    case StatTypes.HealthRecoveryRateBonus:
                        runtimeStats.SetModifier(Constant.HeroStat.HEALTH_RECOVERY_RATE_BONUS_DEF_ID, id, op,
                            statModifierData.GetValue(levelBoost));
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the cache for the current dungeon type: Adventure falls back to an empty
        /// AdventureDungeonCache when the key is missing, while Infinity gets null and
        /// ApplyInfinityHeroState then returns without changes.
        /// </summary>
        protected virtual void ApplyCachedHeroState()
        {
            var dungeonType = MMSingleton<DungeonManager>.HasInstance
                ? MMSingleton<DungeonManager>.Instance.DungeonType
                : DungeonCacheType.None;

            if (dungeonType == DungeonCacheType.Adventure)
            {
                var cache = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage
                    .Get(LocalSaveKey.ADVENTURE_DUNGEON_CACHE, new AdventureDungeonCache());
                var heroState = cache.HeroState;
                ApplyAdventureHeroState(heroState);
                return;
            }

            if (dungeonType == DungeonCacheType.Infinity)
            {
                var cache = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage
                    .Get<InfinityDungeonCache>(LocalSaveKey.INFINITY_DUNGEON_CACHE, null);
                var heroState = cache?.HeroState;
                ApplyInfinityHeroState(heroState);
            }
        }

        private void ApplyAdventureHeroState(AdventureDungeonHeroState cachedHeroState)
        {
            if (cachedHeroState == null) return;

            // The skill manager is initialized here when it is not yet, before any skill lookup
            // below.
            if (!MMPersistentSingleton<SkillManager>.Instance.Initialized)
            {
                MMPersistentSingleton<SkillManager>.Instance.Init();
            }

            // Max first: SetMaxHealth clamps current health to the new max, then SetHealth raises
            // the max if needed and sets the value, so cached 200 max and 150 health end as 200
            // and 150 whatever the prior values.
            SetMaxHealth(cachedHeroState.MaxHealth);
            SetHealth(cachedHeroState.Health);
            D.Log($"최대체력: {CharacterHealth.MaximumHealth}");

            foreach (var data in cachedHeroState.EquippedSkills)
            {
                if (data == null)
                {
                    D.Log("skill is null");
                    continue;
                }

                // load skill so
                if (MMPersistentSingleton<SkillManager>.Instance.TryFindSkillSoByTypeAndLevel(
                        data.Type, data.Level,
                        out var skillSo))
                {
                    // Only non-default skills are added here; the default set came from
                    // EquipDefaultSkills earlier in the same delayed step.
                    if (!skillSo.isDefaultSkill)
                    {
                        if (skillHandler)
                        {
                            skillHandler.AddSkill(skillSo);
                        }
                    }
                }
            }

            // Exp는 AdventureDungeonCache에서 로드됨 (한 파일에서 관리)
            LoadExp(cachedHeroState.Exp, cachedHeroState.Level);
        }

        /// <summary>
        /// Creates an InfinityDungeonHeroState from the current hero state.
        /// </summary>
        public InfinityDungeonHeroState CreateInfinityHeroState()
        {
            var state = new InfinityDungeonHeroState();

            // Save experience, level and health
            if (runtimeExp != null)
            {
                // Mathf.RoundToInt rounds halves to the even integer, so 12.5 XP saves as 12 and
                // 13.6 as 14; health and level are saved only when runtimeExp exists.
                state.Exp = Mathf.RoundToInt(runtimeExp.currentXP);
                state.Level = runtimeExp.currentLevel;
                state.Health = CharacterHealth.CurrentHealth;
                state.MaxHealth = CharacterHealth.MaximumHealth;
            }

            // Save equipped skills
            if (skillHandler != null)
            {
                foreach (var skill in skillHandler.equippedSkills)
                {
                    // Null entries are skipped; each saved entry holds only type and level, which
                    // ApplyInfinityHeroState resolves back through the skill manager.
                    if (skill == null || skill.skillSo == null) continue;
                    D.Log($"created CreateInfinityHeroState skill Cache: {skill.skillSo.name}, {skill.skillSo.level}");
                    state.EquippedSkills.Add(new InfinityDungeonHeroSkillData(skill.skillSo.type, skill.skillSo.level));
                }
            }

            return state;
        }

        /// <summary>
        /// Applies cached state when entering an Infinity Dungeon.
        /// </summary>
        public void ApplyInfinityHeroState(InfinityDungeonHeroState cachedHeroState)
        {
            // A null state leaves health, skills and experience as they are.
            if (cachedHeroState == null) return;

            if (!MMPersistentSingleton<SkillManager>.Instance.Initialized)
            {
                MMPersistentSingleton<SkillManager>.Instance.Init();
            }

            SetMaxHealth(cachedHeroState.MaxHealth);
            SetHealth(cachedHeroState.Health);
            D.Log($"최대체력: {CharacterHealth.MaximumHealth}");

            // Apply skills
            foreach (var data in cachedHeroState.EquippedSkills)
            {
                if (data == null) continue;
                D.Log($"cached skill: {data.Type}, {data.Level}");
                if (MMPersistentSingleton<SkillManager>.Instance.TryFindSkillSoByTypeAndLevel(
                        data.Type, data.Level, out var skillSo))
                {
                    D.Log($"cached skillSo: {skillSo.name}");
                    // As in the adventure path, default skills are skipped because
                    // EquipDefaultSkills has already added them. skillHandler is not null-checked.
                    if (!skillSo.isDefaultSkill)
                        skillHandler.AddSkill(skillSo);
                }
            }

            // Restore experience and level
            LoadExp(cachedHeroState.Exp, cachedHeroState.Level);
        }

        protected virtual void ApplyRelic()
        {
            // Activates every stored relic; SetUp calls this only when the dictionary is
            // non-empty.
            foreach (var relicActor in relicActors.Values)
            {
                relicActor.Active();
            }
        }

        protected virtual void ApplyCurse()
        {
            foreach (var curseActor in curseActors.Values)
            {
                // Activates every stored curse through ActiveCurse; SetUp calls this only when
                // curses are present.
                curseActor.ActiveCurse();
            }
        }

        protected virtual void ApplyShine()
        {
            foreach (var curseActor in shineActors.Values)
            {
                // Shine actors are activated through ActiveShine rather than ActiveCurse.
                curseActor.ActiveShine();
            }
        }

        /// <summary>
        /// The zero defaults apply only when called without arguments; both cache paths pass their
        /// saved experience and level.
        /// </summary>
        private void LoadExp(int exp = 0, int level = 0)
        {
            runtimeExp.Load(exp, level);
        }

        /// <summary>
        /// Does nothing in the village; otherwise adds each non-null default skill whose level is 1
        /// or lower, skips higher levels, and adds nothing when there is no skill handler.
        /// </summary>
        protected virtual void EquipDefaultSkills()
        {
            if (MMPersistentSingleton<SceneNavigator>.Instance.IsVillage)
            {
                return;
            }

            if (_heroData == null)
            {
                D.Log("_heroData is null");
                return;
            }

            if (_heroData.defaultSkills == null)
            {
                D.Log("_heroData.defaultSkills is null");
                return;
            }

            if (skillHandler)
            {
                foreach (var skill in _heroData.defaultSkills)
                {
                    if (skill == null)
                    {
                        D.Log("skill is null");
                        continue;
                    }

                    if (skill.level > 1)
                    {
                        D.Log($"skill level {skill?.level} > 1: {skill?.name}");
                        continue;
                    }

                    skillHandler.AddSkill(skill);
                }
            }
        }

        /// <summary>
        /// Looks the movement ability up on every call and returns 0 when there is none.
        /// </summary>
        public virtual float GetMovement()
        {
            var movement = FindAbility<CharacterMovement>();
            if (movement != null)
            {
                return movement.WalkSpeed;
            }

            return 0f;
        }

        /// <summary>
        /// Writes WalkSpeed and then calls ResetAbility; without a movement ability the value is
        /// dropped.
        /// </summary>
        public virtual void SetMovement(float value)
        {
            var movement = FindAbility<CharacterMovement>();
            if (movement != null)
            {
                movement.WalkSpeed = value;
                movement.ResetAbility();
            }
        }

        /// <summary>
        /// Raises the maximum when value exceeds it and never lowers it: max 100 with value 130
        /// makes max 130 and health 130.
        /// </summary>
        private void SetHealth(float value)
        {
            if (CharacterHealth != null)
            {
                CharacterHealth.MaximumHealth = Mathf.Max(CharacterHealth.MaximumHealth, value);
                CharacterHealth.SetHealth(value);
            }
        }

        /// <summary>
        /// Sets armour/damage resistance by modifying the character's DamageResistanceProcessor.
        /// </summary>
        private void SetArmour(float value)
        {
            // Every resistance entry gets the same flat reduction; a null processor or list leaves
            // armour unapplied.
            if (CharacterHealth.TargetDamageResistanceProcessor != null)
            {
                var resistances = CharacterHealth.TargetDamageResistanceProcessor.DamageResistanceList;
                if (resistances != null)
                {
                    foreach (var resistance in resistances)
                    {
                        resistance.FlatDamageReduction = value;
                    }
                }
            }
        }

        /// <summary>
        /// percent is a fraction of maximum health, not a 0 to 100 value: with max 200, current 150
        /// and percent 0.5 the heal is 100 and the result is clamped to 200.
        /// </summary>
        public virtual void HealByPercentage(float percent)
        {
            if (CharacterHealth != null)
            {
                var healAmount = CharacterHealth.MaximumHealth * percent;
                var newHealth = Mathf.Min(CharacterHealth.MaximumHealth, CharacterHealth.CurrentHealth + healAmount);
                CharacterHealth.SetHealth(newHealth);
            }
        }

        /// <summary>
        /// Lowers current health when it exceeds the new max, so current 120 with value 100 becomes
        /// 100; it never raises current health.
        /// </summary>
        private void SetMaxHealth(float value)
        {
            if (CharacterHealth != null)
            {
                CharacterHealth.MaximumHealth = value;
                CharacterHealth.SetHealth(Mathf.Min(CharacterHealth.CurrentHealth, value));
            }
        }

        public void ApplyInstanceEnhance(InstanceEnhanceData instanceEnhance)
        {
            // Writes one modifier under the enhance data's own stat id, modifier id and operator;
            // nothing happens when runtimeStats is null.
            if (runtimeStats != null)
            {
                runtimeStats.SetModifier(instanceEnhance.TargetStatId, instanceEnhance.Id,
                    instanceEnhance.Operation, instanceEnhance.Value);
            }
        }

        /// <summary>
        /// HeroStatsEvent의 LevelUp 이벤트에서 데이터를 받아 레벨업 스탯 루트 실행
        /// </summary>
        private void ExecuteHeroStatsLevelUpLoot(HeroStatsEventData data)
        {
            if (inventory == null)
            {
                D.Warn("인벤토리가 null입니다.");
                return;
            }

            // The stats data for the event's hero type comes from the PlayerManager; its level and
            // XP are set from the event before the loot for that level runs.
            var statsData = MMPersistentSingleton<PlayerManager>.Instance.GetHeroStatsData(data.HeroType);
            statsData.SetCurrentLevel(data.CurrentLevel);
            statsData.SetCurrentXP(data.CurrentExp);
            statsData.ExecuteLevelUpStatLoot(data.CurrentLevel);

            var totalCount = statsData.GetTotalStatCount();
            var levelStatCount = statsData.GetStatCountForLevel(data.CurrentLevel);
            D.Log($"레벨업 스탯 루트 완료: 레벨 {data.CurrentLevel} (현재 레벨 스탯: {levelStatCount}개, 전체 스탯: {totalCount}개)");

            // Ends by triggering ApplyUpgradeStats with the updated data; OnHeroStatsEvent in this
            // class has no case for that type, so it does not loop back here.
            HeroStatsEvent.Trigger(HeroStatsEventType.ApplyUpgradeStats,
                new HeroStatsEventData(statsData, 0));
        }

        public override void Freeze()
        {
            // Freezing also detaches input by passing null and makes the hero immune to damage.
            base.Freeze();

            SetInputManager(null);
            CharacterHealth.ImmuneToDamage = true;
        }

        public override void UnFreeze()
        {
            base.UnFreeze();

            // UnFreeze calls SetInputManager with no argument and clears immunity, which also
            // overrides immunity granted earlier by a dungeon clear.
            SetInputManager();
            CharacterHealth.ImmuneToDamage = false;
        }

        private IEnumerator WaitForLevelUpFeedbackEnd()
        {
            // Waits for a level-up feedback still playing from an earlier level-up before
            // replaying it, then notifies HeroManager; with no feedback it notifies at once.
            if (OnHeroLevelUpFeedback)
            {
                while (OnHeroLevelUpFeedback.IsPlaying)
                {
                    yield return null;
                }

                OnHeroLevelUpFeedback.PlayFeedbacks();
            }

            MMSingleton<HeroManager>.Instance.OnHeroLevelUp();
        }

        private void OnHeroEXPUpdated()
        {
            MMSingleton<HeroManager>.Instance.OnHeroEXPAdded(runtimeExp);
        }

        private void OnHeroEXPAdded()
        {
            MMSingleton<HeroManager>.Instance.OnHeroEXPAdded(runtimeExp);
        }

        private void OnHeroLevelUp()
        {
            StartCoroutine(WaitForLevelUpFeedbackEnd());
        }

        private void OnExpEvent(HeroRuntimeExpEventType eventType, HeroRuntimeExp runtimeExp)
        {
            // AddExp and Update both end in HeroManager.OnHeroEXPAdded with this hero's runtimeExp
            // field, not with the event's runtimeExp argument; LevelUp starts the feedback
            // coroutine.
            switch (eventType)
            {
                case HeroRuntimeExpEventType.AddExp:
                    OnHeroEXPAdded();
                    break;
                case HeroRuntimeExpEventType.LevelUp:
                    OnHeroLevelUp();
                    break;
                case HeroRuntimeExpEventType.Update:
                    OnHeroEXPUpdated();
                    break;
            }
        }

        private void OnDungeonExpEvent(float exp)
        {
            // Dungeon experience goes straight into runtimeExp.AddXP.
            runtimeExp.AddXP(exp);
        }

        private void OnHeroStatsEvent(HeroStatsEventType eventType, HeroStatsEventData data)
        {
            switch (eventType)
            {
                case HeroStatsEventType.LevelUp:
                    ExecuteHeroStatsLevelUpLoot(data);
                    break;
                case HeroStatsEventType.Updated:
                    // Updated reapplies the upgrade stats from inventory through
                    // ApplyHeroStatsLoot.
                    ApplyHeroStatsLoot();
                    break;
            }
        }

        private void OnEquipmentEvent(EquipmentEventTypes eventType, EquipmentData newEquip,
            EquipmentData oldEquip = null)
        {
            switch (eventType)
            {
                case EquipmentEventTypes.Enhance:
                {
                    // Enhance rewrites the base stat modifiers under the same ids with the new
                    // level boost without removing and re-adding the item; socketed artifacts are
                    // not touched.
                    if (newEquip != null && newEquip.currentEquipped != EquipmentTypeTarget.None)
                    {
                        // equipment base stat add
                        var newBaseStat = newEquip.GetBaseStat();
                        var newModifiers = newBaseStat?.Modifiers;
                        if (newModifiers != null)
                        {
                            ApplyModifier(newEquip.guid, newModifiers, $"_{newEquip.guid}", newEquip.GetLevelBoost());
                            _onStatChanged.OnNext(Unit.Default);
                        }
                    }

                    break;
                }
                case EquipmentEventTypes.Detach:
                {
                    // Detach and Equip change the collection, so the Awake handlers strip or add
                    // the modifiers.
                    if (oldEquip != null)
                    {
                        runtimeEquipmentCollection.Remove(oldEquip);
                    }

                    break;
                }
                case EquipmentEventTypes.Equip:
                {
                    if (oldEquip != null)
                    {
                        runtimeEquipmentCollection.Remove(oldEquip);
                    }

                    // The guid check keeps an item already in the collection from being added
                    // twice.
                    if (newEquip != null && newEquip.currentEquipped != EquipmentTypeTarget.None &&
                        !runtimeEquipmentCollection.Any(e => e != null && e.guid == newEquip.guid))
                    {
                        runtimeEquipmentCollection.Add(newEquip);
                    }

                    break;
                }
            }
        }

        private void OnArtifactEvent(ArtifactEventTypes eventType, ArtifactData newArtifact, ArtifactData oldArtifact)
        {
            switch (eventType)
            {
                // ApplyModifier and RemoveModifier map to collection add and remove; removal uses
                // newArtifact, the first data argument, and ignores oldArtifact.
                case ArtifactEventTypes.ApplyModifier:
                    runtimeArtifactCollection.Add(newArtifact);
                    break;
                case ArtifactEventTypes.RemoveModifier:
                    runtimeArtifactCollection.Remove(newArtifact);
                    break;
            }
        }

        private void OnContractEvent(ContractEventTypes contractEventType, ContractTree tree, string contractNodeID)
        {
            // Any contract event rebuilds the NPCs: each one is removed one by one so the remove
            // handler clears its modifiers, then LoadRuntimeNpc re-adds the batched ones. ToList
            // copies first so removal doesn't change the list being iterated.
            foreach (var npc in runtimeNpcCollection.ToList())
                runtimeNpcCollection.Remove(npc);
            LoadRuntimeNpc();
        }

        protected override void OnDeath()
        {
            base.OnDeath();
            // Raises HeroDeath after the base death handling.
            HeroEvent.Trigger(HeroEventTypes.HeroDeath, this);
        }

        private void OnDungeonClearEvent(DungeonClearEventTypes eventType)
        {
            ProcessDungeonClearEventSound(eventType);
        }

        /// <summary>
        /// Plays the feedback that matches the dungeon clear event.
        /// </summary>
        protected void ProcessDungeonClearEventSound(DungeonClearEventTypes eventType)
        {
            // Each feedback is optional; a missing one is skipped by the null-conditional call.
            switch (eventType)
            {
                case DungeonClearEventTypes.Clear:
                    OnDungeonClearFeedback?.PlayFeedbacks();
                    break;
                case DungeonClearEventTypes.Fail:
                    OnDungeonFailFeedback?.PlayFeedbacks();
                    break;
                case DungeonClearEventTypes.Enter:
                    OnDungeonEnterFeedback?.PlayFeedbacks();
                    break;
            }
        }
    }
}
