/*
 * Keeps a hash-keyed map of blob asset references in step with buffers on entities. One chunk job
 * copies each hash and reference from NewBlobAssetDatabaseRecord buffers into the map, then strips
 * that buffer. Another deletes every hash listed in RegisteredBlobAssetDatabaseRecord buffers,
 * then destroys the entity. ProcessNewBlobs schedules the two jobs in that order on one dependency
 * chain, and both write the same map and command buffer.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.Mathematics;
using Unity.Jobs;
using Unity.Burst;
using static Unity.Entities.SystemAPI;
using Unity.Burst.Intrinsics;


namespace Midalio
{

[WorldSystemFilter(WorldSystemFilterFlags.LocalSimulation)]
[RequireMatchingQueriesForUpdate]
public partial struct BlobDatabaseUpdateSystem: ISystem
{
/// <summary>
/// One registered blob; its hash is the key that the removal job deletes from the map.
/// </summary>
public struct RegisteredBlobAssetDatabaseRecord<T>: IBufferElementData where T: unmanaged
{
    public Hash128 hash;
    public BlobAssetReference<T> value;
}


[BurstCompile]
public struct ProcessNewBlobsJob<T>: IJobChunk where T:unmanaged
{
    [ReadOnly]
    public EntityTypeHandle entityTypeHandle;
    [ReadOnly]
    public BufferTypeHandle<NewBlobAssetDatabaseRecord<T>> componentTypeHandle;

    public NativeParallelMultiHashMap<Hash128, BlobAssetReference<T>> db;
    public EntityCommandBuffer ecb;

    public void Execute(in ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in v128 chunkEnabledMask)
    {
        var entities = chunk.GetNativeArray(entityTypeHandle);
        var newDatas = chunk.GetBufferAccessor(componentTypeHandle);
        for (var entityIdx = 0; entityIdx < entities.Length; ++entityIdx)
        {
            var blobs = newDatas[entityIdx];
            foreach (var blob in blobs)
            {
                // The map allows several values per key, so this check keeps at most one reference
                // per hash. When two records share a hash, the first one processed wins.
                if (!db.ContainsKey(blob.hash))
                {
                    db.Add(blob.hash, blob.value);
                }
            }
            // Removal goes through the command buffer because a job cannot make structural
            // changes. The buffer stays on the entity until playback.
            ecb.RemoveComponent<NewBlobAssetDatabaseRecord<T>>(entities[entityIdx]);
        }
    }
}

[BurstCompile]
public struct RemoveDeallocatedBlobsJob<T>: IJobChunk where T:unmanaged
{
    [ReadOnly]
    public EntityTypeHandle entityTypeHandle;
    [ReadOnly]
    public BufferTypeHandle<RegisteredBlobAssetDatabaseRecord<T>> componentTypeHandle;

    public NativeParallelMultiHashMap<Hash128, BlobAssetReference<T>> db;
    public EntityCommandBuffer ecb;

    public void Execute(in ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in v128 chunkEnabledMask)
    {
        var entities = chunk.GetNativeArray(entityTypeHandle);
        var removedDatas = chunk.GetBufferAccessor(componentTypeHandle);
        for (var entityIdx = 0; entityIdx < entities.Length; ++entityIdx)
        {
            var blobs = removedDatas[entityIdx];
            foreach (var blob in blobs)
            {
                // Removing by key drops every value stored under this hash.
                db.Remove(blob.hash);
            }
            // The whole entity is destroyed, not only its buffer.
            ecb.DestroyEntity(entities[entityIdx]);
        }
    }
}

public EntityQuery newBlobAssetsQuery;
public EntityQuery removedBlobAssetsQuery;
	
public void OnCreate(ref SystemState state)
{
    CreateDBSingleton(ref state);
}

void CreateDBSingleton(ref SystemState cs)
{
	var newDBEntity = cs.EntityManager.CreateEntity();
}

public void OnUpdate(ref SystemState cs)
{	
}

void ProcessNewBlobs<T>(ref SystemState cs, ref NativeParallelMultiHashMap<Hash128, BlobAssetReference<T>> db, EntityCommandBuffer ecb) where T: unmanaged
{
	var em = cs.EntityManager;
    // The queries are built for the given T on each call, and GetEntityQuery returns a matching
    // existing query when there is one.
    newBlobAssetsQuery = cs.GetEntityQuery(ComponentType.ReadOnly<NewBlobAssetDatabaseRecord<T>>());
    removedBlobAssetsQuery = cs.GetEntityQuery(ComponentType.ReadOnly<RegisteredBlobAssetDatabaseRecord<T>>());

	var newBlobAssetJob = new ProcessNewBlobsJob<T>()
    {
        entityTypeHandle = em.GetEntityTypeHandle(),
        componentTypeHandle = em.GetBufferTypeHandle<NewBlobAssetDatabaseRecord<T>>(true),
        db = db,
        ecb = ecb
    };
    var newBlobAssetHandle = cs.Dependency;
    newBlobAssetHandle = newBlobAssetJob.Schedule(newBlobAssetsQuery, newBlobAssetHandle);
    
    var removeDeallocationsJob = new RemoveDeallocatedBlobsJob<T>()
    {
        entityTypeHandle = em.GetEntityTypeHandle(),
        componentTypeHandle = em.GetBufferTypeHandle<RegisteredBlobAssetDatabaseRecord<T>>(true),
        db = db,
        ecb = ecb
    };
    var removeDeallocationsHandle = newBlobAssetHandle;
    // Chaining on the add job keeps the two jobs from writing the map at the same time. A hash
    // added and listed for removal in the same pass ends up absent.
    removeDeallocationsHandle = removeDeallocationsJob.Schedule(removedBlobAssetsQuery, removeDeallocationsHandle);
    
    // Writing the final handle back makes later work wait for both jobs.
    cs.Dependency = removeDeallocationsHandle;
}


public void OnDestroy(ref SystemState cs)
{
}

}

}
