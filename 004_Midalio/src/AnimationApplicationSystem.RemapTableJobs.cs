/*
 * Two Burst jobs that cache bone remap tables between rigs and skinned meshes. The entity job
 * builds a table for each animated skinned mesh, adds it to a shared hash map through a parallel
 * writer, and counts the tables actually added through a shared int pointer. The capacity job
 * grows the map by that count and resets the counter, so the two jobs share both the map and the
 * counter.
 */
using System.Runtime.CompilerServices;
using Unity.Entities;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Burst;

namespace Midalio
{
    public partial struct AnimationApplicationSystem
    {
        [BurstCompile]
        struct IncreaseRigRemapTableCapacityJob: IJob
        {
            public NativeParallelHashMap<Hash128, BlobAssetReference<BoneRemapTableBlob>> rigToSkinnedMeshRemapTables;
            [NativeDisableUnsafePtrRestriction]
            public unsafe int* numberOfNewRemapTables;

            public void Execute()
            {
                unsafe
                {
                    // Grows the map by the number of tables counted since the last reset, then
                    // zeroes the counter so the next fill pass starts counting from nothing.
                    rigToSkinnedMeshRemapTables.Capacity += (*numberOfNewRemapTables);
                    *numberOfNewRemapTables = 0;
                }
            }
        }

		[BurstCompile]
		[WithAll(typeof(RigDefinitionComponent))]
		partial struct FillRigToSkinBonesRemapTableCacheJob: IJobEntity
		{
            [ReadOnly]
            public ComponentLookup<RigDefinitionComponent> rigDefinitionArr;
            public NativeParallelHashMap<Hash128, BlobAssetReference<BoneRemapTableBlob>>.ParallelWriter rigToSkinnedMeshRemapTables;
            [NativeDisableUnsafePtrRestriction]
            public unsafe int* newRemapTablesCounter;

            void Execute(in AnimatedSkinnedMeshComponent skinnedMeshComp)
            {
                unsafe
                {
                    // Reads the rig definition through the mesh's rigEntity, so that entity must
                    // carry a RigDefinitionComponent.
                    ref readonly var rdc = ref rigDefinitionArr.GetRefRO(skinnedMeshComp.rigEntity).ValueRO;              
                    MakeRigToSkinnedMeshRemapTable(skinnedMeshComp, rdc);
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            void MakeRigToSkinnedMeshRemapTable(in AnimatedSkinnedMeshComponent smc, in RigDefinitionComponent rdc)
            {
                unsafe
                {
                    ref var bonesIndRef = ref rdc.rig.Value.bonesInd;
                    int meshInd = smc.blobMeshIndex;				

                    var meshBones = smc.m_skeleton.Value.bindPoses.value[meshInd].bones;
                    // The key mixes a hash of the mesh's bone name bytes with the rig blob,
                    // skeleton blob and mesh index, so the same rig and mesh pair maps to one
                    // entry.
                    var hashMapKey = new Hash128
                    (
                        math.hash(meshBones.GetUnsafePtr(), meshBones.Length * sizeof(FixedStringName)),
                        (uint)rdc.rig.GetHashCode(),
                        (uint)smc.m_skeleton.GetHashCode(),
                        (uint)smc.blobMeshIndex
                    );
                        
                    var brtBlob = BoneRemapTableMaker.MakeBoneRemapTable
                    (
                        meshBones,
                        bonesIndRef,
                        rdc.rig.Value.bindPose
                    ); 
                    // The table is built before the key is checked; if another entity or thread
                    // already added this key, the new blob is disposed and nothing is counted.
                    if (!rigToSkinnedMeshRemapTables.TryAdd(hashMapKey, brtBlob))
                    {
                        brtBlob.Dispose();
                        return;
                    }
                    
                    // Interlocked because many job threads increment the same counter; the
                    // returned value is not used.
                    int cntr = System.Threading.Interlocked.Add(ref UnsafeUtility.AsRef<int>(newRemapTablesCounter), 1);
            	}
            }
        }
    }
}
