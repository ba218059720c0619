/*
 * Copies skinned-mesh bounds onto child renderers: a Burst-compiled entity job visits each entity
 * with RenderBounds and DeformedEntity, reads SkinnedMeshBounds from the entity that
 * DeformedEntity names, and writes it into the renderer's RenderBounds.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Entities.Graphics;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Deformations;
using Unity.Rendering;
using System.Runtime.CompilerServices;

namespace Midalio
{
//=============================================================================================================================
unsafe public partial struct AnimationApplicationSystem: ISystem, ISystemStartStop
{
//=============================================================================================================================
	[BurstCompile]
	partial struct CopySkinnedMeshBoundsToChildRenderers: IJobEntity
	{
		/// <summary>
		/// Marked read-only because the job only reads bounds from other entities.
		/// </summary>
		[ReadOnly]
		public ComponentLookup<SkinnedMeshBounds> skinnedMeshBoundsLookup;
//======================================
		void Execute(ref RenderBounds chunkWorldRenderBounds, in DeformedEntity boi)
		{
			// boi.Value must name an entity that has SkinnedMeshBounds, since the lookup indexer
			// needs the component to exist.
			var skinBounds = skinnedMeshBoundsLookup[boi.Value];
			// Overwrites the renderer's bounds entirely with the skinned mesh's bounds.
			chunkWorldRenderBounds.Value = skinBounds.value;
		}
//======================================
	}
}

//=============================================================================================================================
}
