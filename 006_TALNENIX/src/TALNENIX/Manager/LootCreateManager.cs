/*
 * Turns drop amounts into loot spawn requests and then spawns them across frames.
 * CreateLootRequests, and the experience and loot-table helpers built on it, only return requests.
 * Nothing spawns until each request is passed to Create, which adds it to a locked queue. Each
 * Update takes up to BATCH_SIZE requests while fewer than MAX_CONCURRENT_LOOT_CREATION objects are
 * still moving. CreateLootImmediately instantiates the loot, sets its stack amount, and moves it
 * from origin to destination. When the move ends it sends OnInstantiate and lowers the in-flight
 * counter, which lets the next batch run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Dradaria;
using TALNENIX.Loot;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using Cysharp.Threading.Tasks;
using System.Threading;

namespace TALNENIX.Manager
{
    /// <summary>
    /// 드랍된 각종 Loot를 생성해주는 매니저
    /// </summary>
    public class LootCreateManager : MMSingleton<LootCreateManager>
    {
        // 설정 및 설정값 참조
        LootSizeConfigSetting SizeConfig => TALNENIXConfigManager.Instance.LootSizeConfigSetting;

        /// <summary>
        /// CalculateRandomDestination reads these properties; if they are unset, scattered loot
        /// lands on its origin.
        /// </summary>
        [Tooltip("루트 생성 시 랜덤 위치를 위한 스폰 속성")]
        public MMSpawnAroundProperties SpawnProperties;

        // 생성 요청 큐 및 스레드 안전성을 위한 잠금 객체
        private readonly Queue<RequestLootCreate> _lootCreationQueue = new Queue<RequestLootCreate>();
        /// <summary>
        /// This lock guards only the queue. The in-flight counter is not covered by it.
        /// </summary>
        private readonly object _queueLock = new object();
        
        // 성능 제한
        private const int MAX_CONCURRENT_LOOT_CREATION = 100;
        /// <summary>
        /// Sets the most requests taken from the queue in one Update, even when the in-flight cap
        /// has more room.
        /// </summary>
        private const int BATCH_SIZE = 5;
        /// <summary>
        /// Counts spawned objects whose move has not finished. ProcessLootCreationQueue raises it
        /// after CreateLootImmediately returns. The tween's OnKill lowers it. For loot that does
        /// not move, CreateLootImmediately lowers it before the raise, so the net change is zero.
        /// </summary>
        private int _currentLootCreationCount = 0;
        
        // 처리 상태
        private bool _isProcessingQueue = false;


        protected override void Awake()
        {
            // Runs the singleton setup before InitializeManager.
            base.Awake();
            // Any exception here is rethrown, so Awake fails instead of continuing half set up.
            InitializeManager();
        }

        private void Update()
        {
            // Queued requests are drained only from here, one batch per frame.
            ProcessLootCreationQueue();
        }

        #region 설정 값 변환 및 래퍼
        /// <summary>
        /// SizeConfig is read from TALNENIXConfigManager on each call, so it reflects the current
        /// setting.
        /// </summary>
        public LootSizeType GetLootSizeType(LootActorType lootActorType, float amount)
        {
            return SizeConfig.GetLootSizeType(lootActorType, amount);
        }
        
        public int GetOptimalAmountPerStack(LootActorType lootActorType, float amount)
        {
            return SizeConfig.GetOptimalAmountPerStack(lootActorType, amount);
        }
        #endregion

        #region 방식변경
        /// <summary>
        /// 큐베이스 방식, 루트 생성 요청 추가
        /// </summary>
        /// <param name="request">루트 생성 요청</param>
        /// <returns>항상 null (실제 생성은 큐 처리 시 이루어짐)</returns>
        public GameObject Create(RequestLootCreate request)
        {
            // 즉시 생성하지 않고 큐에 추가
            if (request.LootPrefab == null)
            {
                // Requests without a prefab are rejected here, so the queue never holds one.
                D.Warn("LootPrefab is null");
                // Returns null here as well, so a null return cannot tell a rejected request from
                // an accepted one.
                return null;
            }

            lock (_queueLock)
            {
                _lootCreationQueue.Enqueue(request);
            }

            // The spawned object is never handed back; callers cannot reach it through this
            // method.
            return null; // 비동기 처리로 인해 null 반환
        }


        #region 요청-배치 모델
        /// <summary>
        /// 요청 빌더: 타입/수량에 따라 적절히 쪼개서 RequestLootCreate 목록 반환
        /// (LootActor만 최적 스택 기준으로 분할하고, 나머지는 하나로 생성)
        /// </summary>
        /// <param name="lootActorType">루트 액터 타입</param>
        /// <param name="lootPrefab">루트 프리팹</param>
        /// <param name="totalAmount">총 수량</param>
        /// <param name="origin">생성 위치</param>
        /// <returns>생성할 루트 요청 목록</returns>
        public List<RequestLootCreate> CreateLootRequests(LootActorType lootActorType, GameObject lootPrefab, float totalAmount, Vector3 origin)
        {
            // An invalid prefab or a non-positive amount leaves this list empty, and the empty
            // list is returned rather than null.
            var requests = new List<RequestLootCreate>();

            if (lootPrefab == null || totalAmount <= 0)
            {
                D.Warn("CreateLootRequests: Invalid parameters");
            }
            else
            {
                // Only LootActor is split into stacks and scattered. Every other type becomes one
                // request at the origin.
                bool shouldSplit = lootActorType == LootActorType.LootActor;
                bool shouldRandomize = lootActorType == LootActorType.LootActor;

                int splitCount = 1;
                // For non-split types the single loop pass is also the last pass, so the amount is
                // floored. For example, experience 7.8 gives 7, and 0.5 gives 0, which is then
                // skipped.
                float amountPerStack = totalAmount;

                if (shouldSplit)
                {
                    amountPerStack = GetOptimalAmountPerStack(lootActorType, totalAmount);
                    // For example, a total of 23 with 10 per stack gives CeilToInt(2.3) = 3
                    // stacks.
                    splitCount = Mathf.CeilToInt(totalAmount / amountPerStack);
                }

                // 분할해서 만들기
                if (splitCount > 0)
                {
                    for (int i = 0; i < splitCount; i++)
                    {
                        // Full stacks get amountPerStack, and the last gets the floored remainder.
                        // With 23 and 10 that gives 10, 10, 3. With 23.5 the last stack is still
                        // 3.
                        float currentAmount = (i == splitCount - 1)
                            ? Mathf.FloorToInt(totalAmount - (i * amountPerStack))
                            : amountPerStack;

                        // Drops a zero remainder so no empty loot is queued.
                        if (currentAmount > 0)
                        {
                            var loot = new RequestLootCreate(lootActorType, lootPrefab, currentAmount, origin);

                            // 분할 루트에 대해서만 랜덤 목적지 설정
                            Vector3 destination = shouldRandomize ? CalculateRandomDestination(origin) : origin;
                            // For non-LootActor types origin and destination are equal, so
                            // CreateLootImmediately places the object without a tween.
                            loot.SetExplosion(origin, destination);

                            requests.Add(loot);
                        }
                    }
                    // Logs splitCount even when a zero-amount stack was skipped.
                    D.Log($"CreateLootRequests: Created {splitCount} with {totalAmount}/{amountPerStack} ");
                }
            }
            return requests;
        }
        
        /// <summary>
        /// dungeon의 경험치를 생성합니다.
        /// </summary>
        /// <param name="expAmount">경험치 총량</param>
        /// <param name="position">생성 위치</param>
        public List<RequestLootCreate> CreateExpLoot(float expAmount, Vector3 position)
        {
            // Unlike CreateLootRequests, this method returns null when the setting or the prefab
            // is missing, so callers must handle both null and an empty list.
            var expLootSetting = TALNENIXConfigManager.Instance.DungeonExpLootSetting;
            if (expLootSetting == null)
            {
                D.Warn("CreateExpLoot: DungeonExpLootSetting is null");
                return null;
            }
            
            var expDrop = expLootSetting.GetExpLoot();
            if (expDrop == null)
            {
                D.Warn("CreateExpLoot: ExpDrop is null");
                return null;
            }
            
            // ExpActor is not split, so all experience becomes one request with a floored amount.
            return CreateLootRequests(LootActorType.ExpActor, expDrop.gameObject, expAmount, position);
        }
        
        /// <summary>
        /// DungeonLootTableSetting에서 아이템 드랍을 생성합니다.
        /// </summary>
        /// <param name="quantity">드랍 수량</param>
        /// <param name="dropRateBonus">드랍 확률 보너스</param>
        /// <param name="position">생성 위치</param>
        public List<RequestLootCreate> CreateItemLootFromTable(TALNENIX.Loot.DungeonLootTableSetting lootTableSetting, int quantity,
            float dropRateBonus, Vector3 position)
        {
            if (lootTableSetting == null)
            {
                D.Warn("CreateItemLootFromTable: lootTableSetting is null");
                // Returns an empty list here, matching the empty result of an invalid
                // CreateLootRequests call.
                return new List<RequestLootCreate>();
            }
            
            var drops = lootTableSetting.GetLoot(LootActorType.LootActor, quantity, dropRateBonus);
            // Drops sharing a prefab are summed before splitting. For example, 4 and 8 of one
            // prefab become 12, which is then split into stacks.
            var requests = new List<RequestLootCreate>();
            
            // 같은 프리팹끼리 묶어 수량 합산
            var groupedDrops = drops
                .GroupBy(x => x.LootPrefab)
                .Select(x => new ResultFromLoot(x.Key, x.Sum(y => y.Amount)))
                .ToList();
            
            // 드랍된 아이템을 요청으로 변환 (한 번에 처리)
            foreach (var drop in groupedDrops)
            {
                requests.AddRange(CreateLootRequests(LootActorType.LootActor, drop.LootPrefab, drop.Amount, position));
            }
            
            return requests;
        }
        #endregion
        #endregion

        #region 매니저 초기화
        private void InitializeManager()
        {
            // The try block only logs the failure before rethrowing it.
            try
            {
                // SizeConfig가 null이면 경고
                if (SizeConfig == null)
                {
                    D.Warn("LootSizeConfigSetting is null! Make sure TALNENIXConfigManager is properly initialized.");
                }
                else
                {
                    D.Log("LootCreateManager initialized successfully with SizeConfig.");
                }

                // DOTween 초기화
                DOTween.Init();
                D.Log("DOTween initialized in LootCreateManager.");

                D.Log("LootCreateManager Awake completed successfully.");
            }
            catch (Exception e)
            {
                D.Warn($"LootCreateManager initialization failed: {e.Message}");
                throw;
            }
        }
        #endregion

        #region 큐 처리
        /// <summary>
        /// 성능 제한 내에서 루트 생성
        /// </summary>
        private void ProcessLootCreationQueue()
        {
            // Skips the frame while a batch is running or while the in-flight cap is reached.
            if (_isProcessingQueue || _currentLootCreationCount >= MAX_CONCURRENT_LOOT_CREATION)
                return;

            _isProcessingQueue = true;

            try
            {
                int processedCount = 0;
                // With 98 objects in flight, at most 2 requests are taken this frame.
                while (processedCount < BATCH_SIZE && _currentLootCreationCount < MAX_CONCURRENT_LOOT_CREATION)
                {
                    RequestLootCreate request = null;

                    lock (_queueLock)
                    {
                        if (_lootCreationQueue.Count > 0)
                        {
                            request = _lootCreationQueue.Dequeue();
                        }
                    }

                    // An empty queue ends the batch early.
                    if (request == null) break;
                    {
                        try
                        {
                            // 실제 생성 로직 실행 후 카운트 증가
                            CreateLootImmediately(request);
                            _currentLootCreationCount++;
                            processedCount++;
                        }
                        catch (Exception e)
                        {
                            D.Warn($"Failed to create loot: {e.Message}");
                            // 예외 발생 시 큐 정리
                            lock (_queueLock)
                            {
                                // One failed spawn discards every pending request, not just the
                                // failed one.
                                _lootCreationQueue.Clear();
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                // Reset in finally so an exception cannot leave processing blocked for all later
                // frames.
                _isProcessingQueue = false;
            }
        }

        /// <summary>
        /// 요청된 루트를 즉시 생성
        /// </summary>
        private GameObject CreateLootImmediately(RequestLootCreate request)
        {
            // The object is made before its position is set, so it briefly sits at the prefab's
            // own position.
            var spawnedGameObject = Instantiate(request.LootPrefab);
            if (spawnedGameObject == null)
            {
                D.Warn("Failed to instantiate loot prefab");
                return null;
            }

            // Spawned loot is kept under this manager in the hierarchy.
            spawnedGameObject.transform.parent = transform;

            // Prefabs without PickableStackableDrop spawn with no amount set.
            var dropComponent = spawnedGameObject.MMGetComponentNoAlloc<PickableStackableDrop>();
            if (dropComponent != null)
            {
                // The size type is chosen from the request's type and amount, and the same amount
                // is passed with it.
                var lootType = GetLootSizeType(request.LootActorType, request.Amount);
                dropComponent.SetAmount(lootType, request.Amount);
            }

            // 목적지와 출발지가 다르면 트윈. 같거나 너무 가깝다면 즉시 생성.
            if (Vector3.Distance(request.Destination, request.Origin) > 0.01f)
            {
                // Distances of 0.01 or less count as no movement.
                Vector3 startPos = request.Origin;
                Vector3 targetPos = request.Destination;
                
                // 기존 트윈을 정리하고 시작 위치를 지정한 뒤 이동
                spawnedGameObject.transform.DOKill();
                // The position is set after DOKill, so the move always starts from the origin.
                spawnedGameObject.transform.position = startPos;
                
                // OnKill also runs when the tween is killed early, so the counter still drops in
                // that case.
                spawnedGameObject.transform.DOMove(targetPos, 0.5f)
                    .SetEase(Ease.OutCubic)
                    .Play()
                    .OnKill(() =>
                    {
                        // A loot object destroyed during the move compares equal to null in Unity,
                        // so no message is sent to it.
                        if (spawnedGameObject != null)
                        {
                            // OnInstantiate is sent only after the move ends, whether it completed
                            // or was stopped.
                            spawnedGameObject.SendMessage("OnInstantiate", SendMessageOptions.DontRequireReceiver);
                        }
                        Interlocked.Decrement(ref _currentLootCreationCount);
                    });
            }
            else
            {
                // Loot that does not move is placed, told it was instantiated, and counted as
                // finished in the same call.
                spawnedGameObject.transform.position = request.Origin;
                
                spawnedGameObject.SendMessage("OnInstantiate", SendMessageOptions.DontRequireReceiver);
                Interlocked.Decrement(ref _currentLootCreationCount);
            }

            return spawnedGameObject;
        }

        /// <summary>
        /// 원점(origin) 주변에서 벗어나지 않도록 랜덤한 목적지를 계산 (반지름만큼 제한)
        /// </summary>
        public Vector3 CalculateRandomDestination(Vector3 originPosition)
        {
            // Without spawn properties the loot does not scatter.
            if (SpawnProperties == null)
            {
                D.Warn("SpawnProperties is null, using origin position");
                return originPosition;
            }
            
            var pos = MMSpawnAround.SpawnAroundPosition(SpawnProperties, originPosition);
            // Z is forced to 0, keeping scattered loot on the 2D plane whatever offset the spawn
            // properties produce.
            pos.z = 0f;
            return pos;
        }
        #endregion
    }
}
