/*
 * Iterates every entity matched by a query as an AnimatorParametersAspect, one chunk at a time.
 * MoveNext advances within the current resolved chunk and drops to MoveNextCold only to fetch and
 * resolve the next chunk.
 */
using Unity.Entities;
using System.Runtime.InteropServices;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Collections;
using Unity.Entities.Internal;
using Midalio;
using Unity.Jobs;
using Unity.Mathematics;


namespace Midalio
{
public partial struct AnimatorParametersAspect
{
	/// <summary>
	/// Sequential layout: the resolved chunk, the query enumerator and the type handle follow each
	/// other, each taking the size it needs.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct Enumerator
	{
		public ResolvedChunk _Resolved;

		public InternalEntityQueryEnumerator _QueryEnumerator;

		public global::Midalio.AnimatorParametersAspect.TypeHandle _Handle;


		internal Enumerator(EntityQuery query, global::Midalio.AnimatorParametersAspect.TypeHandle Handle)
		{
			_Handle = Handle;
			_QueryEnumerator = new InternalEntityQueryEnumerator(query);
			_Resolved = default;
		}

		public void Dispose() => _QueryEnumerator.Dispose();

		
		public bool MoveNext()
		{
			// With a chunk of 3 entities, indices 0 to 2 succeed here, and the step to 3 falls
			// through to the cold path.
			if (++_QueryEnumerator.IndexInChunk < _Resolved.Length) return true;
			return MoveNextCold();
		}

		bool MoveNextCold()
		{
			if (!_QueryEnumerator.MoveNextColdLoop(out ArchetypeChunk chunk)) return false;
			_Resolved = _Handle.Resolve(chunk);
			_QueryEnumerator.IndexInChunk = 0;
			return true;
		}

		public AnimatorParametersAspect Current => _Resolved[_QueryEnumerator.IndexInChunk];

		/// <summary>
		/// Returning itself lets the struct be used directly in foreach, which also calls Dispose.
		/// </summary>
		public Enumerator GetEnumerator() => this;
	}

}
}
