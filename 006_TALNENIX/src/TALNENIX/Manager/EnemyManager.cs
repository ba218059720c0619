/*
 * Tracks every live enemy and turns spawn requests into scene objects. SpawnEnemy scales an
 * enemy's stats by the dungeon rates. It then either starts a delayed coroutine or, when the table
 * is at MaxEnemyCount, parks the request in a queue that a per-frame subscription drains as room
 * frees up. SpawnInternal instantiates the prefab, clamps it into the level bounds, plays a pooled
 * spawn effect and registers the state in both the repository and the local table. Damage, health
 * and removal requests look enemies up in the repository by id, and removal keeps the table and
 * the NumOfEnemies count in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.Repository;
using TALNENIX.World;
using Welnoria;
using Dradaria;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using UnityEngine;

namespace TALNENIX.Manager
{
  public class EnemyManager : MMSingleton<EnemyManager>
  {
    /// <summary>
    /// Static hooks, so listeners subscribe without a reference to the instance. OnEnemyAdded fires
    /// only from SpawnInternal, and OnEnemyRemoved only when DeathEnemy runs with sendEvents true.
    /// </summary>
    public static Action<EnemyState> OnEnemyAdded;
    public static Action<EnemyState> OnEnemyRemoved;
    public static Action<EnemyState> OnEnemyUpdate;

    /// <summary>
    /// OnEnemyDamaged fires from DamageEnemy with the original request when sendEvents is true.
    /// </summary>
    public static Action<RequestDamageEnemy> OnEnemyDamaged;
    public static Action<RequestDeathEnemy> OnEnemyDeath;

    public Sprite[] SpawnVfxSprites; // 재생할 스프라이트 배열
    public string SpriteRenderLayerName = "Foreground"; // 프리팹에 설정된 것이 있다면 생략 가능
    public int SpriteRenderOrder; // 같은 레이어 내 정렬
    public float AnimationFramerate = 12f; // 애니메이션 속도

    /// <summary>
    /// Upper bound on queued requests handed back to SpawnEnemy in a single frame, so a long
    /// backlog is spread over several frames.
    /// </summary>
    [SerializeField] private int _maxQueueProcessCount = 100;
    /// <summary>
    /// Maps each enemy data's initialGuid to its prefab, filled once at initialization from the
    /// repository.
    /// </summary>
    private Dictionary<string, GameObject> _enemyPrefabTable = new();

    /// <summary>
    /// Mirrors _enemyTable.Count and is reassigned after each add and removal, so subscribers see
    /// the live count.
    /// </summary>
    private ReactiveProperty<int> _numOfEnemies = new(0);

    // 몬스터 관련 동적 데이터 (Dictionary로 관리)
    private EnemyRepository _enemyRepository;

    /// <summary>
    /// Registered enemies keyed by the per-instance Id rather than the shared InitialId.
    /// </summary>
    private Dictionary<string, EnemyState> _enemyTable;

    /// <summary>
    /// Requests that arrived while the table was full, drained first-in first-out by
    /// ProcessSpawnQueue.
    /// </summary>
    private Queue<RequestSpawnEnemy> _spawnQueue = new();
    /// <summary>
    /// Number of SpawnEnemyWithDelay coroutines still waiting. These enemies are not yet in
    /// _enemyTable, so the queue drain adds them to the count to avoid overshooting the limit.
    /// </summary>
    private int _pendingSpawnCount;
    public ReactiveProperty<int> NumOfEnemies => _numOfEnemies;
    public Dictionary<string, EnemyState> EnemyTable => _enemyTable;
    public int RemainEnemyInDungeon => EnemyTable?.Count ?? 0;
    public bool IsMaxEnemyCountReached => _enemyTable.Count >= MaxEnemyCount;
    /// <summary>
    /// While true, delayed spawns hold in their coroutine, checking every frame, and SpawnInternal
    /// creates nothing.
    /// </summary>
    public bool IsSpawnStopped { get; set; }

    /// <summary>
    /// Read from the dungeon global config on every access, falling back to 100 when no config is
    /// loaded.
    /// </summary>
    public int MaxEnemyCount
    {
      get
      {
        var config = TALNENIXConfigManager.Instance.DungeonGlobalConfig;
        if (config != null)
        {
          return config.EnemyMaxSpawnCount;
        }

        return 100;
      }
    }


    protected override void InitializeSingleton()
    {
      base.InitializeSingleton();
      // Only the surviving singleton builds its tables and subscribes. AddTo binds the per-frame
      // subscription to this component, so it ends when the component is destroyed.
      if (_instance == this)
      {
        _enemyTable = new Dictionary<string, EnemyState>();
        _enemyRepository = EnemyRepository.Instance;
        _enemyRepository.Initialize();
        BuildEnemyPrefabTable();

        Observable.EveryUpdate()
          .Subscribe(_ => { ProcessSpawnQueue(); })
          .AddTo(this);
      }
    }

    /// <summary>
    /// EnemyData에서 프리팹 정보를 추출하여 딕셔너리 구성
    /// </summary>
    private void BuildEnemyPrefabTable()
    {
      _enemyPrefabTable.Clear();

      var allEnemyData = _enemyRepository.GetAllEnemyData();
      foreach (var enemyData in allEnemyData)
      {
        if (enemyData == null || enemyData.enemyPrefab == null)
        {
          continue;
        }

        // When several data entries share an initialGuid, the first one with a prefab wins.
        if (_enemyPrefabTable.ContainsKey(enemyData.initialGuid))
        {
          continue;
        }

        _enemyPrefabTable.Add(enemyData.initialGuid, enemyData.enemyPrefab);
      }
    }

    /// <summary>
    /// Writes to the repository first and then to the table. Dictionary.Add throws if the Id is
    /// already present, so each Id must be new.
    /// </summary>
    private void AddEnemyToRepository(EnemyState newEnemy)
    {
      _enemyRepository.CreateEnemy(newEnemy);
      _enemyTable.Add(newEnemy.Id, newEnemy);
      _numOfEnemies.Value = _enemyTable.Count;
    }

    /// <summary>
    /// Returns a copy of the values, so callers may remove enemies while looping over the result.
    /// </summary>
    public List<EnemyState> GetAllEnemies()
    {
      var enemies = new List<EnemyState>();
      foreach (var enemy in _enemyTable.Values)
      {
        enemies.Add(enemy);
      }

      return enemies;
    }

    public int GetNumberOfEnemies(EnemyType type)
    {
      return _enemyTable.Count(x => x.Value.Type == type);
    }

    /// <summary>
    /// Returns the new instance Id, or null when InitialIdToSpawn has no data in the repository.
    /// </summary>
    public string SpawnEnemy(RequestSpawnEnemy request)
    {
      if (_enemyRepository.TryGetEnemyData(request.InitialIdToSpawn, out var enemyToSpawn))
      {
        var newEnemy = CreateNewEnemyForSpawn(enemyToSpawn, request);

        // Delays at or below 0.1 seconds are raised to 0.1. For example, a delay of 0 waits 0.1
        // seconds, while 0.5 stays 0.5.
        if (request.Delay <= 0.1f)
        {
          request.Delay = 0.1f;
        }

        // This check counts only enemies already in the table, not pending coroutines.
        // ProcessSpawnQueue later passes queued requests back through this method.
        if (_enemyTable.Count >= MaxEnemyCount)
        {
          _spawnQueue.Enqueue(request);
          D.Log($"Enemy spawn queued. Current queue size: {_spawnQueue.Count}, Current enemies: {_enemyTable.Count}");
          return newEnemy.Id;
        }

        // Counted before the coroutine starts, so ProcessSpawnQueue treats the slot as taken
        // during the wait.
        _pendingSpawnCount++;
        StartCoroutine(SpawnEnemyWithDelay(newEnemy, request.Delay));

        return newEnemy.Id;
      }

      return null;
    }

    private EnemyState CreateNewEnemyForSpawn(EnemyData enemyToSpawn, RequestSpawnEnemy request)
    {
      // Health, armour, attack power and drop bonus scale by the difficulty rate, and movement
      // speed does not. Reward exp scales by both rates. Example: health 100 at rate 1.5 gives 150
      // for both current and max health, and 10 exp with an exp rate of 2 gives 10 × 2 × 1.5 = 30.
      var rate = GetDifficultyRate();
      var expRate = GetRewardExpRate();

      var dropRateBonus = enemyToSpawn.dropRateBonus * rate;
      var health = enemyToSpawn.healthValue * rate;
      var movementSpeed = enemyToSpawn.movementSpeedValue;
      var armour = enemyToSpawn.armourValue * rate;
      var attackPower = enemyToSpawn.attackPowerValue * rate;
      var rewardExp = enemyToSpawn.rewardEXP * expRate * rate;

      return new EnemyState(enemyToSpawn.initialGuid,
        Guid.NewGuid().ToString(),
        enemyToSpawn.type,
        request.Position,
        dropRateBonus,
        health,
        health,
        movementSpeed,
        armour,
        attackPower,
        rewardExp,
        request.IsSpawnedByBullet);
    }

    private IEnumerator SpawnEnemyWithDelay(EnemyState newEnemy, float delay)
    {
      yield return new WaitForSeconds(delay);

      // After the timer ends, a stopped spawn keeps the coroutine alive and checks again every
      // frame until spawning resumes.
      if (IsSpawnStopped)
      {
        D.Log($"SpawnEnemyWithDelay: SpawnStopped: {newEnemy.InitialId}");
        while (IsSpawnStopped)
        {
          yield return null;
        }
      }

      // Decremented before SpawnInternal runs, so the slot is released whether or not the spawn
      // succeeds.
      _pendingSpawnCount--;
      SpawnInternal(newEnemy);
    }

    private void SpawnInternal(EnemyState newEnemy)
    {
      if (IsSpawnStopped)
      {
        D.Log($"SpawnInternal: SpawnStopped: {newEnemy.InitialId}");
        return;
      }

      D.Log($"SpawnInternal: SpawnInternal: {newEnemy.InitialId}");


      if (!_enemyPrefabTable.TryGetValue(newEnemy.InitialId, out GameObject enemyPrefab))
      {
        D.LogError($"SpawnInternal: 프리팹을 찾을 수 없습니다. InitialId:{newEnemy.InitialId}");
        return;
      }

      var newEnemyGameObject = Instantiate(enemyPrefab, this.transform);
      var enemyPresenter = newEnemyGameObject.GetComponent<BaseEnemyPresenter>();
      if (enemyPresenter == null)
      {
        D.LogError($"SpawnInternal: BaseEnemyPresenter 컴포넌트가 없습니다. InitialId:{newEnemy.InitialId}");
        return;
      }

      var useBounds = false;
      Bounds bounds = new Bounds(Vector3.zero, Vector3.one); // 기본값 (사용되지 않음)

      // Bounds apply only when the current level manager is the dungeon kind with bounds enabled.
      // Otherwise the requested position is used as is.
      if (LevelManager.HasInstance)
      {
        if (LevelManager.Instance is DungeonLevelManager dungeonLevelManager)
        {
          useBounds = dungeonLevelManager.IsUseBounds;
          if (useBounds)
          {
            bounds = dungeonLevelManager.GetBounds();
          }
        }
      }

      // A position outside the bounds is pulled to the nearest point on them, and the state's
      // Position is overwritten to match. With bounds centred at the origin with size 10, a
      // request at (8, 0, 0) lands at (5, 0, 0).
      if (useBounds && !bounds.Contains(newEnemy.Position))
      {
        var closestPoint = bounds.ClosestPoint(newEnemy.Position);
        newEnemy.Position = closestPoint;
      }

      newEnemyGameObject.transform.position = newEnemy.Position;

      // EnemyAuthoring의 enemyId 할당
      var enemyAuthoring = newEnemyGameObject.GetComponent<EnemyAuthoring>();
      if (enemyAuthoring != null)
      {
        enemyAuthoring.SetEnemyId(newEnemy.Id);
      }

      // 몬스터 스폰 비주얼 이펙트
      var spawnVFX = VFXPoolManager.Instance.GetFreeSpriteVFX();
      // Skipped when the pool has no free effect; the spawn itself still goes ahead.
      if (spawnVFX)
      {
        // 2. 애니메이션 재생 설정
        spawnVFX.animated = true; // 애니메이션 모드 활성화
        spawnVFX.animationSprites = SpawnVfxSprites; // 재생할 스프라이트 배열 할당
        spawnVFX.animationFramerate = AnimationFramerate; // 애니메이션 속도 설정

        // 3. 렌더링 순서 설정
        spawnVFX.spriteRenderLayerName = SpriteRenderLayerName; // (선택 사항) 렌더링 레이어 설정
        spawnVFX.spriteRenderOrder = SpriteRenderOrder; // 같은 레이어 내에서의 렌더링 순서

        // 4. 위치 및 활성화
        // 풀에서 가져온 VFX의 위치를 몬스터 스폰 위치로 설정
        spawnVFX.transform.position = newEnemy.Position;
        // 혹시 모르니 명시적으로 활성화
        spawnVFX.SetVisible(true);
      }


      // Registering before the presenter is initialized and before OnEnemyAdded fires means
      // HasEnemy and TryGetEnemy already find the enemy during those calls.
      AddEnemyToRepository(newEnemy);

      newEnemy.SetEnemyPresenter(enemyPresenter);
      enemyPresenter.Initialize(newEnemy.InitialId, newEnemy.Id, newEnemy.Type);

      OnEnemyAdded?.Invoke(newEnemy);
    }

    /// <summary>
    /// Runs every frame, and free slots count both live and pending enemies. With a limit of 100,
    /// 95 live and 3 pending, two requests are dequeued. Each one raises the pending count as
    /// SpawnEnemy starts its coroutine.
    /// </summary>
    private void ProcessSpawnQueue()
    {
      var processCount = 0;
      while (_spawnQueue.Count > 0 && _enemyTable.Count + _pendingSpawnCount < MaxEnemyCount && processCount < _maxQueueProcessCount)
      {
        var queuedRequest = _spawnQueue.Dequeue();
        SpawnEnemy(queuedRequest);
        processCount++;
      }
    }

    /// <summary>
    /// Without a dungeon manager instance, both rates are 1 and the data values stay unscaled.
    /// </summary>
    private float GetDifficultyRate()
    {
      if (DungeonManager.HasInstance)
      {
        return DungeonManager.Instance.DifficultyRate;
      }

      return 1;
    }

    private float GetRewardExpRate()
    {
      if (DungeonManager.HasInstance)
      {
        return DungeonManager.Instance.GetExpRewardRate;
      }

      return 1;
    }

    public bool HasEnemy(string id)
    {
      if (string.IsNullOrEmpty(id))
      {
        return false;
      }

      return _enemyTable.ContainsKey(id);
    }

    /// <summary>
    /// Builds the state straight from the request with its given Id and health. There is no scaling
    /// and no presenter, and no event is raised.
    /// </summary>
    public void AddEnemy(RequestAddEnemy request)
    {
      var newEnemy = new EnemyState(request.InitialId,
        request.Id,
        request.Type,
        request.Position,
        request.DropRateBonus,
        request.MaxHealth,
        request.Health,
        request.MovementSpeed,
        request.Armour,
        request.AttackPower,
        request.RewardExp,
        request.IsSpawnedByBullet);
      AddEnemyToRepository(newEnemy);
    }

    /// <summary>
    /// Unknown ids do nothing. Otherwise the enemy leaves the repository and the table, and the
    /// count is refreshed; passing false for sendEvents removes it silently. The scene object is
    /// not touched here.
    /// </summary>
    public void DeathEnemy(RequestDeathEnemy request, bool sendEvents)
    {
      if (_enemyRepository.TryGetEnemy(request.Id, out var enemy))
      {
        _enemyRepository.DeleteEnemy(enemy.Id);
        _enemyTable.Remove(enemy.Id);
        _numOfEnemies.Value = _enemyTable.Count;

        if (sendEvents)
        {
          OnEnemyRemoved?.Invoke(enemy);
        }
      }
    }

    public void DamageEnemy(RequestDamageEnemy request, bool sendEvents)
    {
      if (_enemyRepository.TryGetEnemy(request.ToId, out var enemy))
      {
        // Health is floored at zero, so 30 health taking 50 damage ends at 0. The enemy stays
        // registered until DeathEnemy removes it.
        enemy.Health = Mathf.Max(0, enemy.Health - request.Damage);

        _enemyRepository.UpdateEnemy(enemy);

        if (sendEvents)
        {
          OnEnemyDamaged?.Invoke(request);
        }
      }
    }

    /// <summary>
    /// Writes both values as given, without clamping, and raises no event.
    /// </summary>
    public void SetEnemyHealth(RequestSetEnemyHealth request)
    {
      if (_enemyRepository.TryGetEnemy(request.TargetId, out var enemy))
      {
        enemy.Health = request.Health;
        enemy.MaxHealth = request.MaxHealth;
        _enemyRepository.UpdateEnemy(enemy);
      }
    }

    /// <summary>
    /// Looks the id up in the repository, not in _enemyTable.
    /// </summary>
    public bool TryGetEnemy(string id, out EnemyState enemy)
    {
      if (_enemyRepository.TryGetEnemy(id, out enemy))
      {
        return true;
      }

      enemy = null;
      return false;
    }

    /// <summary>
    /// Counts by shared InitialId, whereas GetNumberOfEnemies counts by EnemyType.
    /// </summary>
    public int GetNumOfEnemies(string id)
    {
      return _enemyTable.Count(x => x.Value.InitialId == id);
    }

    // 몬스터 전체 제거
    public void ClearAllEnemy()
    {
      // The queue is cleared first so the per-frame drain cannot spawn queued requests afterwards.
      // The keys are copied because DeathEnemy removes entries from the dictionary being looped
      // over.
      ClearSpawnQueue();
      var enemyIds = _enemyTable.Keys.ToList();
      foreach (var enemyId in enemyIds)
      {
        var request = new RequestDeathEnemy(enemyId);
        DeathEnemy(request, true);
      }
    }

    // 특정 몬스터 전체 제거
    public void ClearEnemyByType(string enemyTypeId)
    {
      if (string.IsNullOrEmpty(enemyTypeId))
      {
        return;
      }

      var enemyIds = _enemyTable.Where(x => x.Value.InitialId == enemyTypeId).Select(x => x.Key).ToList();
      foreach (var enemyId in enemyIds)
      {
        var request = new RequestDeathEnemy(enemyId);
        DeathEnemy(request, true);
      }
    }

    // 몬스터 스폰 전체 중지 - Dungeon 끝이므로 스폰 정지
    public void StopAllSpawn()
    {
      // Delegates to the dungeon manager, does nothing outside a dungeon, and leaves
      // IsSpawnStopped unchanged.
      if (DungeonManager.HasInstance)
      {
        DungeonManager.Instance.StopAllSpawn();
      }
    }

    // 몬스터 전체 동결 - 행동 조작 불능
    public void FreezeAllEnemy()
    {
      // Enemies whose state has no presenter are skipped.
      var enemies = GetAllEnemies();
      foreach (var enemyState in enemies)
      {
        var enemyPresenter = enemyState.EnemyPresenter;
        if (enemyPresenter != null)
        {
          enemyPresenter.OnFreeze.OnNext(Unit.Default);
        }
      }
    }

    // 몬스터 전체 해동 - 행동 감소 효과 제거
    public void UnfreezeAllEnemy()
    {
      var enemies = GetAllEnemies();
      foreach (var enemyState in enemies)
      {
        var enemyPresenter = enemyState.EnemyPresenter;
        if (enemyPresenter != null)
        {
          enemyPresenter.OnUnfreeze.OnNext(Unit.Default);
        }
      }
    }

    // 스폰 상태 정보 반환
    public (int currentEnemies, int queueSize, int maxLimit) GetSpawnStatus()
    {
      // currentEnemies excludes enemies still waiting in a delay coroutine.
      return (_enemyTable.Count, _spawnQueue.Count, MaxEnemyCount);
    }

    // 스폰 큐 클리어
    public void ClearSpawnQueue()
    {
      _spawnQueue.Clear();
      D.Log("Spawn queue cleared");
    }

    public void UnregisterEnemy(string id)
    {
      // Equivalent to DeathEnemy with events enabled.
      var request = new RequestDeathEnemy(id);
      DeathEnemy(request, true);
    }
  }

}
