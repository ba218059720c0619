/*
 * Finds a seed and a table G for a set of uint keys, then maps a key to a slot by two hashes:
 * FNV-1a of key and seed picks a G entry, and a multiply hash of that entry and the first hash
 * picks the slot. Query needs Build's seed, G and G's length.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Mathematics;
using static Unity.Mathematics.math;

namespace Midalio.Toolbox
{
	[BurstCompile]
	public static unsafe partial class Perfect2HashTable
	{
		public static int Query(uint targetValue, uint seed, uint2* g, int gSize)
		{
			var h0 = FNV1aBody(targetValue, seed);
			uint d = g[h0 % (uint)gSize].x;
			// The slot lies in [0, gSize) because GetValueIndex reduces modulo gSize.
			return GetValueIndex(h0, d, gSize);
		}

		[BurstCompile]
		public static bool Build(ref NativeArray<uint> V, out NativeArray<uint2> G, out uint RefSeed)
		{
			if (V.Length == 0) { G = default; RefSeed = 0; return false; }

			uint N = (uint)V.Length;
			// One G entry per four keys, at least one: 10 keys give K = 2, 3 keys give K = 1.
			uint K = max(N / 4, 1);

			var H = new NativeArray<int>((int)K, Allocator.TempJob);

			// The fixed seed makes candidate seeds come in the same order on every call.
			var rng = new Random(0xffffffff);
			uint seed;

			for (;;)
			{
				seed = rng.NextUInt();
				if (BuildIteration(ref V, ref H, seed))
					break;
			}

			// Both components of each G entry hold the same H value, and the caller must dispose
			// G.
			G = new NativeArray<uint2>((int)K, Allocator.TempJob);
			for (int i = 0; i < H.Length; ++i)
				G[i] = uint2((uint)H[i]);

			H.Dispose();
			RefSeed = seed;
			return true;
		}

		static NativeArray<uint2> MakePHTWithSeed(ref NativeArray<uint> V, uint seed, NativeArray<int> backup)
		{
			var G = new NativeArray<uint2>(backup.Length, Allocator.TempJob);
			// If the iteration fails, the returned G stays zero-filled.
			if (BuildIteration(ref V, ref backup, seed))
			{
				for (int i = 0; i < backup.Length; ++i)
					G[i] = uint2((uint)backup[i]);
			}

			return G;
		}

		//	Fowler-Noll-Vo hash algorithm
		static uint FNV1aBody(uint target, uint input)
		{
			const uint FNV_prime_32 = 16777619u;
			const uint FNV_offset_32 = 0x811c9dc5;

			var hash = FNV_offset_32;

			// Interleaves the two values byte by byte, low byte first, over eight xor-multiply
			// rounds.
			for(uint i = 0; i < 4; ++i)
			{
				uint p0 = (target >> (int)(i * 8)) & 0xff;
				uint p1 = (input  >> (int)(i * 8)) & 0xff;

				hash = (hash ^ p0) * FNV_prime_32;
				hash = (hash ^ p1) * FNV_prime_32;
			}

			return hash;
		}

		public static uint Hash_FNV1a(uint v0, uint v1)
		{
			return FNV1aBody(v0, v1);
		}

		static uint Hash_CRC(uint target, uint input)
		{
			var crc = target;
			crc = crc ^ input;

			var mask = 0U;
			int k = 0;

			for (int i = 0; i < 8; i++)
			{
				k = (int)(crc & 1);
				// mask is all ones when the low bit is set, which applies the polynomial without a
				// branch.
				mask = (uint)(-k);
				crc = (crc >> 1) ^ (0xEDB88320 & mask);
			}

			return ~crc;
		}

		static uint MultiplyHighUnsigned(uint x, uint y)
		{
			return (uint)(((ulong)x * y) >> 32);
		}

		static uint Hash_Lemer_32bitAriphmetic(uint target, uint input)
		{
			uint v1 = rol(target * 0x7feb352dU, 15);
			uint v2 = (input * 0x846ca68bU);

			uint ret = MultiplyHighUnsigned(v1 * 0x846ca68bU, v2);

			return ret;
		}

		static uint Hash_Lemer(uint target, uint input)
		{
			ulong v1 = target * 0x7feb352dU;
			v1 = rol(v1, 15);
			ulong v2 = (input * 0x846ca68bU);

			ulong ret = ((v1 * v2) >> 32) & 0xffffffff;

			return (uint)ret;
		}

		static int GetValueIndex(uint target, uint input, int G_size)
		{
			uint h = Hash_Lemer(input, target) % (uint)G_size;
			return (int)h;
		}
	}
}
