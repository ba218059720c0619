/*
 * Spawns NPC actors into this manager's scene from the data library's NpcData records. Start
 * either runs Initialization at once, if the library is already initialized, or waits for its
 * OnDataInitialized event. Initialization then spawns every runtime NPC flagged ShouldBatch. While
 * the component is enabled it also listens for contract events. On an OnContract event it spawns
 * the first NPC whose initial data requires that contract node. In both paths, position and prefab
 * come from the NPC's initial data, located through its initialGuid, and the spawned actor is
 * bound to the runtime record.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.World;
using Welnoria;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TALNENIX.Manager
{
    public class NPCSpawnManager : MMSingleton<NPCSpawnManager>
    {
        // 에디터에서 주입받는 필드
        public DataLibrary dataLibrary;
        public ContractTree contractTree;
        public Transform container;

        protected ContractTree _runtimeContractTree;

        protected virtual void Start()
        {

            if (dataLibrary.IsInitialized)
            {
                Initialization();
                return;
            }

            dataLibrary.OnDataInitialized += Initialization;
        }

        protected virtual void Initialization()
        {
            if (container == null)
            {
                // Falls back to this object's own transform, so spawned NPCs always get a non-null
                // parent.
                container = transform;
            }

            SpawnBatched();
        }

        protected virtual void SpawnBatched()
        {
            // Reads the runtime copies, which carry mutable state such as isBatched.
            var allNPCs = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(NpcData));

            if (allNPCs != null && allNPCs.Count > 0)
            {
                foreach (var dataObject in allNPCs)
                {
                    var originalData = dataObject as NpcData;

                    if (originalData.ShouldBatch)
                    {
                        // Looks up the initial record by the runtime record's initialGuid and
                        // concrete type. The spawn position and prefab are taken from that record,
                        // not from the runtime one.
                        var initialNpc = dataLibrary.GetInitialDataObjectByGuid(originalData.initialGuid, originalData.GetType()) as NpcData;

                        if (initialNpc)
                        {
                            var npcActor = SpawnNPC(initialNpc.position, ref initialNpc.prefab);

                            if (npcActor)
                            {
                                // The actor is bound to the runtime record, not the initial one it
                                // was placed from. In this startup path the flag is false; the
                                // contract path passes true.
                                npcActor.SetNPCData(originalData, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The prefab is passed by ref, but this method only reads it. A null prefab is logged and
        /// yields null, so callers must null-check the result.
        /// </summary>
        protected virtual NPCActor SpawnNPC(Vector2 position, ref GameObject npcPrefab)
        {
            if (npcPrefab == null)
            {
                MMDebug.DebugLogTime("Not valid prefab");
                return null;
            }

            var npcObj = Instantiate(npcPrefab);

            // Instantiate places the clone in the active scene, so it is moved into the scene that
            // owns this manager.
            SceneManager.MoveGameObjectToScene(npcObj, this.gameObject.scene);

            npcObj.SetActive(true);
            // Copying the prefab's name drops the "(Clone)" suffix that Unity adds to instantiated
            // objects.
            npcObj.transform.name = npcPrefab.name;
            // The depth is kept from the prefab's own z, since the data only stores a 2D position.
            npcObj.transform.position = new Vector3(position.x, position.y, npcPrefab.transform.position.z);
            npcObj.transform.SetParent(container);

            // Returns null when the prefab root has no NPCActor component.
            return npcObj.MMGetComponentNoAlloc<NPCActor>();
        }

        protected virtual void OnContractEvent(ContractEventTypes type, ContractTree tree, string contractNodeID)
        {
            // Every other contract event type is ignored, and so is the tree argument.
            if (type == ContractEventTypes.OnContract)
            {
                OnContract(contractNodeID);
            }
        }

        protected virtual void OnContract(string contractNodeID)
        {
            var allNPCs = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(NpcData));

            if (allNPCs != null && allNPCs.Count > 0)
            {
                foreach (var dataObject in allNPCs)
                {
                    var runtimeNpc = dataObject as NpcData;
                    var initialNpc = dataLibrary.GetInitialDataObjectByGuid(runtimeNpc.initialGuid, runtimeNpc.GetType()) as NpcData;

                    // The node ID must match exactly, and the initial record must have
                    // needContract set.
                    if (initialNpc && initialNpc.needContract && initialNpc.contractNodeID == contractNodeID)
                    {
                        // isBatched is set on the runtime record before spawning, and it stays set
                        // even if the spawn fails.
                        runtimeNpc.isBatched = true;


                        if (initialNpc)
                        {
                            var npcActor = SpawnNPC(initialNpc.position, ref initialNpc.prefab);

                            if (npcActor)
                            {
                                npcActor.SetNPCData(runtimeNpc, true);
                            }
                        }
                        // Stops after the first matching NPC, so each contract event spawns at
                        // most one NPC.
                        return;
                    }
                }
            }
        }

        protected virtual void OnEnable()
        {
            // Registration is paired with OnDisable, so a disabled manager stops spawning on
            // contracts.
            ContractEvent.Register(OnContractEvent);
        }

        protected virtual void OnDisable()
        {
            ContractEvent.Unregister(OnContractEvent);
        }
    }
}
