using System.Collections.Generic;
using System.Linq;
using TALNENIX.Model;
using TALNENIX.Repository;
using TALNENIX.World;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
	/// <summary>
	/// DataLayer의 db를 참조하여, 게임씬(World)에 건물을 배치(Spawn)해주는 스크립트
	/// Actor(뷰 로직)은 배치된 후 InitialID를 받아 전달해주면, 데이터 모델과 동기화가 되는 구조
	/// </summary>
	public class BuildingManager : MMSingleton<BuildingManager>
	{
		public Transform container;

		private BuildingRepository _buildingRepository;

		// 게임 진행 도중 배치된 건물들의 "실시간" 리스트(SOT).
		private Dictionary<string, TALNENIX.Model.Building> _buildingTable;

		// 배치된 건물 객체(인스턴스)와 InitialId의 쌍. 시점(플레이 중)에 batch 되지 않은 건물도 있기 때문에 table과 별도로 관리
		public Dictionary<string, BuildingActor> buildingActors;

		#region Public - Properties
		public Dictionary<string, TALNENIX.Model.Building> BuildingTable =>_buildingTable;
		#endregion

		#region Protected - Lifecycle
		/// <summary>
		/// Duplicate singletons stop after the base call so tables, repository and spawning run
		/// only once.
		/// </summary>
		protected override void InitializeSingleton()
		{
			if(container == null)
			{
				container = transform;
			}

			base.InitializeSingleton();

			if (_instance != this) return;

			InitializeTables();
			InitializeRepository();
			SpawnContractedBuildings();

		}

		protected virtual void OnEnable()
		{
			ContractEvent.Register(OnContractEvent);
		}

		protected virtual void OnDisable()
		{
			ContractEvent.Unregister(OnContractEvent);
		}

		#endregion

		#region Initialize - SubMethod
		private void InitializeTables()
		{
			_buildingTable = new Dictionary<string, TALNENIX.Model.Building>();
			buildingActors = new Dictionary<string, BuildingActor>();
		}

		private void InitializeRepository()
		{
			_buildingRepository = BuildingRepository.Instance;
			_buildingRepository.Initialize();
		}

		/// <summary>
		/// Spawns every building that should be placed or is already contracted, at startup.
		/// </summary>
		private void SpawnContractedBuildings()
		{
			var ids = GetAllContractedBuildingIds();
			foreach (var id in ids)
			{
				if(_buildingRepository.TryGetBuildingData(id, out var buildingData))
					SpawnBuilding(new RequestSpawnBuilding(){ InitialIdToSpawn = id });
			}
		}
		#endregion

		#region Public - API
		/// <summary>
		/// 건물을 월드에 생성하고 해당 건물의 InitialId를 반환한다.
		/// </summary>
		/// <param name="request">건물 생성에 필요한 정보</param>
		/// <returns>생성된 건물의 InitialId</returns>
		public string SpawnBuilding(RequestSpawnBuilding request)
		{
			if (string.IsNullOrEmpty(request.InitialIdToSpawn))
			{
				return null;
			}

			if (_buildingRepository.TryGetBuildingData(request.InitialIdToSpawn, out var buildingToSpawn))
			{
				// 모델과 프리팹 준비
				var model = this.CreateNewBuildingForSpawn(buildingToSpawn);

				this.SpawnBuildingInternal(model);

				return model.InitialId;
			}

			return null;
		}

		/// <summary>
		/// Actor(뷰 로직)에서 사용할 객체를 반환해주는 메서드. 각각의 Actor는 InitialId를 생성 전에 결정해서 가지고 있고, Manager에게 알려줌
		/// </summary>
		/// <param name="id">Actor의 InitialId</param>
		/// <returns></returns>
		public BuildingActor GetBuildingActor(ref string id)
		{
			if (buildingActors.TryGetValue(id, out var buildingActor))
			{
				return buildingActor;
			}

			return null;
		}

		/// <summary>
		/// 주어진 계약 노드 ID에 대응하는 건물의 ID를 반환합니다.
		/// </summary>
		/// <param name="contractNodeID">계약 노드 ID</param>
		/// <returns>해당하는 건물 ID, 없으면 null</returns>
		public string GetContractBuildingId(string contractNodeID)
		{
			// BuildingDataTable에서 해당 계약 노드 ID를 가진 건물 찾기
			foreach (var building in _buildingRepository.BuildingDataTable.Values)
			{
				if (building.contractNodeID == contractNodeID)
				{
					return building.initialGuid;
				}
			}
			return null;
		}
		#endregion

		#region Private - UpdateModel

		/// <summary>
		/// 건물 데이터를 repository에 추가합니다.
		/// 중복 등록 방지 및 InitialId 유효성 검사를 포함합니다.
		/// </summary>
		private void AddBuildingToRepository(Model.Building building)
		{
			if (building == null || string.IsNullOrEmpty(building.InitialId))
			{
				Dradaria.D.Warn($"AddBuildingToRepository: invalid building or InitialId");
				return;
			}

			// The repository call runs before the duplicate check, so repeated spawns still reach
			// the repository.
			_buildingRepository.CreateBuilding(building);

			// 로컬 테이블에도 추가 (한 번만)
			if (_buildingTable.ContainsKey(building.InitialId))
			{
				Dradaria.D.Log($"AddBuildingToRepository: already exists in local table, skip. id={building.InitialId}");
				return;
			}

			_buildingTable.Add(building.InitialId, building);
		}

		#endregion
		

		#region Private - Spawner
		/// <summary>
		/// Adds the actor with an indexer, so respawning the same ID replaces the stored actor
		/// instead of throwing.
		/// </summary>
		private void SpawnBuildingInternal(TALNENIX.Model.Building building)
		{
			if(_buildingRepository.TryGetBuildingData(building.InitialId, out var buildingData))
			{
				var buildingObj = Instantiate(buildingData.prefab, building.Position, Quaternion.identity);
				buildingObj.transform.SetParent(container);
				buildingObj.name = buildingData.prefab.name;

				var actor = buildingObj.GetComponent<BuildingActor>();
				if(actor != null)
				{
					actor.SetBuildingData(buildingData, false);

					buildingActors[building.InitialId] = actor;
				}

				var presenter = buildingObj.GetComponent<BaseBuildingPresenter>();
				if (presenter != null)
				{
					presenter.Initialize(building.InitialId);
				}
				
				AddBuildingToRepository(building);
			}
		}

		private TALNENIX.Model.Building CreateNewBuildingForSpawn(TALNENIX.Model.BuildingData buildingToSpawn)
		{
			var model = new TALNENIX.Model.Building
			()
			{
				InitialId = buildingToSpawn.initialGuid,
				Position = new Vector3(buildingToSpawn.position.x, buildingToSpawn.position.y, buildingToSpawn.prefab.transform.position.z),
			};

			return model;
		}

		protected virtual BuildingActor SpawnBuilding(ref string id, Vector2 position, ref GameObject buildingPrefab)
		{
			if (buildingPrefab == null)
			{
				MMDebug.DebugLogTime("Not valid prefab");
				return null;
			}

			var go = GameObject.Instantiate(buildingPrefab);
				
			UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(go, this.gameObject.scene);
			go.SetActive(true);
			go.transform.name = buildingPrefab.name;
			go.transform.position = new Vector3(position.x, position.y, buildingPrefab.transform.position.z);
			go.transform.SetParent(container);
			var actor = go.MMGetComponentNoAlloc<BuildingActor>();

			if (actor != null)
			{
				// Add throws if an actor with this ID is already registered.
				buildingActors.Add(id, actor);
			}

			return actor;
		}
		#endregion

		#region Private - Getter
		private List<string> GetAllContractedBuildingIds()
		{
			return _buildingRepository.BuildingDataTable.Values
				.Where(b => b.ShouldBatch || b.IsContracted)
				.Select(b => b.initialGuid)
				.ToList();
		}
		#endregion

		#region EventHandler
		protected virtual void OnContractEvent(ContractEventTypes type, Model.ContractTree tree, string contractNodeID)
		{
			if (type == ContractEventTypes.OnContract)
			{
				OnContract(contractNodeID);
			}
		}
		#endregion

		#region EventHandler <- SubMethod
		/// <summary>
		/// Stops at the first building that handles the contract, so one contract node places at
		/// most one building.
		/// </summary>
		protected virtual void OnContract(string contractNodeID)
		{
			var table = _buildingRepository.BuildingDataTable.Values;

			if (table == null || table.Count <= 0)
				return;

			foreach (var initialdata in table)
			{
				var runtimeData = initialdata.runtimeClone as BuildingData;

				if (ProcessContractBuilding(runtimeData, initialdata, contractNodeID)) 
					break;
			}
		}

		protected virtual bool ProcessContractBuilding(BuildingData runtimeData, BuildingData initialdata, string contractNodeID)
		{
			if (initialdata.needContract && initialdata.contractNodeID == contractNodeID)
			{
				return ProcessNeedContractBuilding(runtimeData, initialdata);
			}
			else if (initialdata.isUnlockStateContract && initialdata.unlockStateContractNodeID == contractNodeID)
			{
				return ProcessUnlockStateContractBuilding(runtimeData, initialdata);
			}

			return false;
		}

		/// <summary>
		/// Marks the building placed and hands the runtime data to the actor that
		/// ContractTree.ContractNode spawned before raising the contract event.
		/// </summary>
		protected virtual bool ProcessNeedContractBuilding(BuildingData runtimeData, BuildingData initialData)
		{
			runtimeData.isBatched = true;

			if(initialData)
			{
				var actor = GetBuildingActor(ref initialData.initialGuid);
				if (actor)
				{
					actor.SetBuildingData(runtimeData, true);
				}
			}
			
			return true;
		}

		/// <summary>
		/// Does not spawn; only updates the already spawned actor, if any, with the runtime data.
		/// </summary>
		protected virtual bool ProcessUnlockStateContractBuilding(BuildingData runtimeData, BuildingData initialData)
		{
			runtimeData.isBatched = true;

			if (initialData)
			{
				var actorFinded = GetBuildingActor(ref initialData.initialGuid);
				if (actorFinded != null)
				{
					actorFinded.SetBuildingData(runtimeData, true);
				}
			}

			return true;
		}
		#endregion
	}
}
