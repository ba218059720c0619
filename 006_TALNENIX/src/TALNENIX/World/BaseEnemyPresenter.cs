/*
 * Mirrors one enemy's state, which the EnemyManager singleton holds, into R3 reactive properties
 * and subjects that other components can observe. The enemy's identity comes from Initialize,
 * called either by whatever spawns the enemy or by PreBatch for enemies already placed in the
 * scene. The manager's static events fire for every enemy, so each handler drops events whose id
 * does not match and republishes the rest locally. The spawn and removal handlers also raise
 * dungeon status events. Damage and death requests are forwarded to the manager and do not change
 * local values; those change only when the manager reports an update.
 */
using System;
using TALNENIX.Common;
using TALNENIX.Loot;
using TALNENIX.Manager;
using TALNENIX.Model;
using Dradaria;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using UnityEngine;
using Unit = R3.Unit;

namespace TALNENIX.World
{
    [RequireComponent(typeof(LootActor))]
    [RequireComponent(typeof(ExpLootActor))]
    public class BaseEnemyPresenter : MonoBehaviour
    {
        /// <summary>
        /// Serialized so it can be set on the prefab. PreBatch registers the enemy with this type,
        /// while the event handlers use the type stored in the manager's state.
        /// </summary>
        [SerializeField]
        private EnemyType enemyType;
        /// <summary>
        /// When true, Start registers this object with the manager by itself, and Release leaves
        /// the GameObject in place.
        /// </summary>
        public bool IsPreBatched= false;
        /// <summary>
        /// Used as both current and maximum health, and only for the prebatched registration.
        /// </summary>
        public float PreBatchHealth = 100f;

        /// <summary>
        /// The engine's Health component. It is looked up lazily so that Initialize still works if
        /// it runs before Awake.
        /// </summary>
        private Health healthComponent;
        
        private Subject<R3.Unit> onSpawn = new Subject<R3.Unit>();
        private Subject<R3.Unit> onDeath = new Subject<R3.Unit>();
        private Subject<R3.Unit> onFreeze = new Subject<R3.Unit>();
        private Subject<R3.Unit> onUnfreeze = new Subject<R3.Unit>();
        
        private Subject<RequestDamageEnemy> onDamage = new Subject<RequestDamageEnemy>();
        
        /// <summary>
        /// Plain values copied from the manager's EnemyState. Initialize and OnEnemyUpdate write
        /// them, and SetMovementSpeed also writes MovementSpeed.
        /// </summary>
        private ReactiveProperty<float> health = new ReactiveProperty<float>();
        private ReactiveProperty<float> maxHealth = new ReactiveProperty<float>();
        private ReactiveProperty<float> movementSpeed = new ReactiveProperty<float>();
        private ReactiveProperty<float> armour = new ReactiveProperty<float>();
        private ReactiveProperty<float> attackPower = new ReactiveProperty<float>();
        private ReactiveProperty<float> rewardExp = new ReactiveProperty<float>();
        private ReactiveProperty<float> dropRateBonus = new ReactiveProperty<float>();
        private ReactiveProperty<bool> isSpawnedByBullet = new ReactiveProperty<bool>();

        /// <summary>
        /// Both ids stay null until Initialize runs. Event matching uses id; initialId is only
        /// stored and exposed.
        /// </summary>
        private string initialId;
        private string id;
        
        public Subject<R3.Unit> OnSpawn => onSpawn;
        public Subject<R3.Unit> OnDeath => onDeath;
        public Subject<R3.Unit> OnFreeze => onFreeze;
        public Subject<R3.Unit> OnUnfreeze => onUnfreeze;
        public Subject<RequestDamageEnemy> OnDamage => onDamage;

        public ReactiveProperty<float> Health => health;
        public ReactiveProperty<float> MaxHealth => maxHealth;
        public ReactiveProperty<float> MovementSpeed => movementSpeed;
        public ReactiveProperty<float> Armour => armour;
        public ReactiveProperty<float> AttackPower => attackPower;
        public ReactiveProperty<float> RewardExp => rewardExp;
        public ReactiveProperty<float> DropRateBonus => dropRateBonus;
        public ReactiveProperty<bool> IsSpawnedByBullet => isSpawnedByBullet;

        public string InitialId => initialId;
        public string Id => id;
        public EnemyType EnemyType => enemyType;
        
        private void Awake()
        {
            // Initialize repeats this lookup, so whichever of the two runs first fills the field.
            if (healthComponent == null)
            {
                healthComponent = GetComponent<Health>();
            }
        }
        
        private void Start()
        {
            // Start runs after Awake, so healthComponent is already cached when PreBatch checks
            // it.
            if(IsPreBatched)
            {
                PreBatch();
            }
        }

        private void OnEnable()
        {
            // These events are static on EnemyManager. OnDisable must remove the handlers, or the
            // delegates would keep calling into a disabled or destroyed presenter.
            EnemyManager.OnEnemyRemoved += OnEnemyRemoved;
            EnemyManager.OnEnemyAdded += OnEnemyAdded;
            EnemyManager.OnEnemyUpdate += OnEnemyUpdate;
            EnemyManager.OnEnemyDamaged += OnEnemyDamaged;
        }

        private void OnDisable()
        {
            EnemyManager.OnEnemyRemoved -= OnEnemyRemoved;
            EnemyManager.OnEnemyAdded -= OnEnemyAdded;
            EnemyManager.OnEnemyUpdate -= OnEnemyUpdate;
            EnemyManager.OnEnemyDamaged -= OnEnemyDamaged;
        }
        
        /// <summary>
        /// Sets both ids and copies a snapshot of the manager's state. If the manager does not know
        /// the id, the ids are still set but every property keeps its previous value.
        /// </summary>
        public void Initialize(string newInitialId, string newId, EnemyType type)
        {
            initialId = newInitialId;
            id = newId;
            
            if (healthComponent == null)
            {
                healthComponent = GetComponent<Health>();
            }
            
            // The copy happens only if the id is already registered, which is why PreBatch adds
            // the enemy before calling Initialize.
            if (MMSingleton<EnemyManager>.Instance.TryGetEnemy(id, out var state))
            {
                maxHealth.Value = state.MaxHealth;
                health.Value = state.Health;
                movementSpeed.Value = state.MovementSpeed;
                armour.Value = state.Armour;
                attackPower.Value = state.AttackPower;
                rewardExp.Value = state.RewardExp;
                dropRateBonus.Value = state.DropRateBonus;
                isSpawnedByBullet.Value = state.IsSpawnedByBullet;
            }
        }
        
        /// <summary>
        /// Forwards the request to the manager and leaves local values alone; health here changes
        /// only when the manager raises OnEnemyUpdate for this id. sendEvents is passed through
        /// unchanged.
        /// </summary>
        public void Damage(RequestDamageEnemy request, bool sendEvents = true)
        {
            MMSingleton<EnemyManager>.Instance.DamageEnemy(request, sendEvents);
        }
        
        public void Death(RequestDeathEnemy request, bool sendEvents = true)
        {
            MMSingleton<EnemyManager>.Instance.DeathEnemy(request, sendEvents);
        }
        
        /// <summary>
        /// Changes only the local property and never writes the manager's state. The next
        /// OnEnemyUpdate for this id replaces it with the manager's value.
        /// </summary>
        public void SetMovementSpeed(float speed)
        {
            movementSpeed.Value = speed;
        }
        
        public void Release()
        {
            // Prebatched enemies are scene objects, so Release does not destroy them.
            if (IsPreBatched)
            {
                return;
            }
            
            // Unity overloads == so that a destroyed component compares equal to null. This exits
            // when Release is called after the object has already been destroyed.
            if (this == null)
            {
                return;
            }

            var go = gameObject;
            if (go != null)
            {
                Destroy(go);
            }
        }
        
        /// <summary>
        /// With no Health component the enemy is never registered, and the presenter keeps null
        /// ids.
        /// </summary>
        private void PreBatch()
        {
            if (healthComponent == null)
            {
                return;
            }
            // A new GUID gives the enemy an id distinct from all others. The position is sampled
            // when Start runs.
            var request = new RequestAddEnemy(initialId, Guid.NewGuid().ToString(), enemyType, transform.position, PreBatchHealth, PreBatchHealth, 60f, 0f, 0f, 0f, 0f, false);
            MMSingleton<EnemyManager>.Instance.AddEnemy(request);
            Initialize(request.InitialId, request.Id, request.Type);
            
            // Links the manager's state back to this presenter so the manager can reach it.
            if (MMSingleton<EnemyManager>.Instance.TryGetEnemy(request.Id, out var state))
            {
                state.SetEnemyPresenter(this);
            }
        }
        
        private void OnEnemyAdded(EnemyState state)
        {
            // Every presenter receives every enemy's event; only the one whose id matches reacts.
            if (state.Id != id) return;
            OnSpawn.OnNext(Unit.Default);
            D.Log($"Enemy {state.Id} added type:{state.Type} isSpawnedByBullet:{state.IsSpawnedByBullet}");
            switch (state.Type)
            {
                case EnemyType.Normal:
                    // Normal enemies created by bullets are not reported as dungeon spawns. Mini
                    // bosses and bosses always are.
                    if (!state.IsSpawnedByBullet)
                    {
                        DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemySpawned, EventOriginType.NormalEnemy);
                    }
                    break;
                case EnemyType.MiniBoss:
                    DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemySpawned, EventOriginType.MiniBoss);
                    break;
                case EnemyType.Boss:
                    DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemySpawned, EventOriginType.Boss);
                    break;
                default:
                    DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemySpawned, EventOriginType.None);
                    break;
            }
        }

        private void OnEnemyRemoved(EnemyState state)
        {
            if (state.Id != id) return;
            // Fires before the dungeon event, so local subscribers hear of the death first.
            OnDeath.OnNext(Unit.Default);
            
            switch (state.Type)
            {
                case EnemyType.Normal:
                    DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemyKilled, EventOriginType.NormalEnemy);
                    break;
                case EnemyType.MiniBoss:
                    DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemyKilled, EventOriginType.MiniBoss);
                    break;
                case EnemyType.Boss:
                    DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemyKilled, EventOriginType.Boss);
                    break;
                default:
                    DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemyKilled, EventOriginType.None);
                    break;
            }
        }
        
        /// <summary>
        /// Refreshes six values. DropRateBonus and IsSpawnedByBullet keep the values Initialize
        /// set.
        /// </summary>
        private void OnEnemyUpdate(EnemyState state)
        {
            if (state.Id != id) return;
            maxHealth.Value = state.MaxHealth;
            health.Value = state.Health;
            movementSpeed.Value = state.MovementSpeed;
            armour.Value = state.Armour;
            attackPower.Value = state.AttackPower;
            rewardExp.Value = state.RewardExp;
        }
        
        private void OnEnemyDamaged(RequestDamageEnemy request)
        {
            // Damage events are matched on the request's target id, since they carry no state.
            if (request.ToId != id) return;
            OnDamage.OnNext(request);
        }
        
        /// <summary>
        /// Builds a damage request against this enemy's own id with fixed timing values and sends
        /// it through Damage, so it follows the same manager path as a real hit.
        /// </summary>
        private void TestDamage(float damage)
        {
            var request = new RequestDamageEnemy(id, damage, null, 0.1f, 0.1f, Vector2.one, 0f);
            Damage(request);
        }
        
        private void TestDeath()
        {
            var request = new RequestDeathEnemy(id);
            Death(request);
        }
    }
}
