/*
 * Binds managed structs to their native IL2CPP counterparts for a job nested in
 * AnimationApplicationSystem, so managed code can find and call the native members. Each static
 * constructor resolves its type's native class pointer as a nested type inside the enclosing
 * type's pointer, asks the runtime to initialize that class, then caches field-info pointers
 * looked up by name and method-info pointers looked up by token. Lookups go from the outer type
 * inward, so a nested type's lookup depends on its parent's pointer having been stored first.
 * GetRequiredComponentTypeCount shows the call path: the cached method pointer goes through
 * il2cpp_runtime_invoke, a native exception is rethrown, and the boxed result is unboxed. Explicit
 * field offsets keep each managed struct's memory matching the native one.
 */
using System;
using System.Runtime.InteropServices;
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime;
using Unity.Entities;
using Unity.Collections;
namespace Midalio;

public partial struct AnimationApplicationSystem
{
	public partial struct CountNumberOfNewRemapTablesJob
	{
		/// <summary>
		/// Runs once, before the job type is first used, and fills every cached pointer the job
		/// struct declares. The class pointer is stored first because every later field and method
		/// lookup passes it in.
		/// </summary>
		static CountNumberOfNewRemapTablesJob()
		{
			// Finds the job as a nested type named CountNumberOfNewRemapTablesJob inside the
			// enclosing system's native class. The string has to equal the native nested type's
			// name exactly.
			Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AnimationApplicationSystem>.NativeClassPtr, "CountNumberOfNewRemapTablesJob");
			// Initializes the native class before any of its members are reached through the
			// cached pointers, so its native static state is ready when methods are later invoked.
			Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr);
			// Field-info pointers are looked up by their native names. They are what lets the
			// managed side reach these fields on a native instance.
			NativeFieldInfoPtr_rigDefinitionArr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, "rigDefinitionArr");
			NativeFieldInfoPtr_rigToSkinnedMeshRemapTables = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, "rigToSkinnedMeshRemapTables");
			NativeFieldInfoPtr_numberOfNewRemapTables = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, "numberOfNewRemapTables");
			NativeFieldInfoPtr___TypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, "__TypeHandle");
			// From here on, methods are resolved by token rather than by name. Overloads that
			// share a name, such as the several Execute, Run, Schedule and ScheduleParallel forms,
			// therefore each get their own distinct pointer.
			NativeMethodInfoPtr_Execute_Private_Void_byref_AnimatedSkinnedMeshComponent_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663430);
			// This chunk-level Execute takes an ArchetypeChunk and a v128 by reference, plus an
			// int and a bool. The Execute above it takes a single component by reference instead.
			NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663431);
			NativeMethodInfoPtr___ThrowCodeGenException_Private_JobHandle_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663432);
			// Run and RunByRef come in pairs, with and without an EntityQuery argument. Each ByRef
			// form is a separate native method and needs its own pointer.
			NativeMethodInfoPtr_Run_Public_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663433);
			NativeMethodInfoPtr_RunByRef_Public_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663434);
			NativeMethodInfoPtr_Run_Public_Void_EntityQuery_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663435);
			NativeMethodInfoPtr_RunByRef_Public_Void_EntityQuery_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663436);
			// Schedule forms split into ones returning a JobHandle, taking a dependency handle
			// with or without a query, and void ones with no handle at all.
			NativeMethodInfoPtr_Schedule_Public_JobHandle_JobHandle_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663437);
			NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_JobHandle_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663438);
			NativeMethodInfoPtr_Schedule_Public_JobHandle_EntityQuery_JobHandle_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663439);
			NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_EntityQuery_JobHandle_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663440);
			NativeMethodInfoPtr_Schedule_Public_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663441);
			NativeMethodInfoPtr_ScheduleByRef_Public_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663442);
			NativeMethodInfoPtr_Schedule_Public_Void_EntityQuery_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663443);
			NativeMethodInfoPtr_ScheduleByRef_Public_Void_EntityQuery_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663444);
			// ScheduleParallel adds an overload taking a NativeArray of Int32 after the query and
			// dependency handle. It also has its own ByRef twin.
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_JobHandle_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663445);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_JobHandle_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663446);
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663447);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663448);
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663449);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663450);
			NativeMethodInfoPtr_ScheduleParallel_Public_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663451);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663452);
			NativeMethodInfoPtr_ScheduleParallel_Public_Void_EntityQuery_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663453);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_EntityQuery_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663454);
			// The IJobChunk interface implementation is a separate native method from the public
			// chunk Execute, so it is resolved through its own token.
			NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, 100663455);
		}

		/// <summary>
		/// Pairs a type-handle struct with an EntityQuery at fixed offsets matching the native
		/// struct. It caches pointers to its native helpers for query setup, required-component
		/// checks, entity-manager assignment and the run and schedule entry points.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct InternalCompilerQueryAndHandleData
		{
			/// <summary>
			/// Wraps a ComponentTypeHandle&lt;AnimatedSkinnedMeshComponent&gt; at offset 0. Its
			/// native AssignHandles and Update methods both take a SystemState by reference.
			/// </summary>
			[StructLayout(LayoutKind.Explicit)]
			public struct TypeHandle
			{
				[FieldOffset(0)]
				public ComponentTypeHandle<AnimatedSkinnedMeshComponent> __Midalio_AnimatedSkinnedMeshComponent_RO_ComponentTypeHandle;

				/// <summary>
				/// Field info for the wrapped handle, resolved by name in the static constructor
				/// below.
				/// </summary>
				private static readonly IntPtr NativeFieldInfoPtr___Midalio_AnimatedSkinnedMeshComponent_RO_ComponentTypeHandle;

				private static readonly IntPtr NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;

				private static readonly IntPtr NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0;

				static TypeHandle()
				{
					// Resolved against InternalCompilerQueryAndHandleData's class pointer, so that
					// enclosing type's pointer has to be in the store already when this runs.
					Il2CppInterop.Runtime.Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "TypeHandle");
					Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr);
					NativeFieldInfoPtr___Midalio_AnimatedSkinnedMeshComponent_RO_ComponentTypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, "__Midalio_AnimatedSkinnedMeshComponent_RO_ComponentTypeHandle");
					NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, 100663467);
					NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, 100663468);
				}
			}

			/// <summary>
			/// The type handle starts at byte 0 and the query at byte 40. That leaves bytes 0 to 39
			/// for the handle struct in this layout.
			/// </summary>
			[FieldOffset(0)]
			public TypeHandle __TypeHandle;

			/// <summary>
			/// The query comes after the handle. Changing either offset would make managed reads
			/// land on the wrong native bytes.
			/// </summary>
			[FieldOffset(40)]
			public EntityQuery DefaultQuery;

			private static readonly IntPtr NativeFieldInfoPtr___TypeHandle;

			private static readonly IntPtr NativeFieldInfoPtr_DefaultQuery;

			/// <summary>
			/// The helpers below that take the job by reference work on a caller's job value rather
			/// than on a copy. Several of them also take SystemState or an EntityQuery by
			/// reference.
			/// </summary>
			private static readonly IntPtr NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;

			private static readonly IntPtr NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0;

			private static readonly IntPtr NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0;

			private static readonly IntPtr NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0;

			private static readonly IntPtr NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0;

			private static readonly IntPtr NativeMethodInfoPtr_Run_Public_Void_byref_CountNumberOfNewRemapTablesJob_EntityQuery_0;

			private static readonly IntPtr NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_CountNumberOfNewRemapTablesJob_EntityQuery_JobHandle_0;

			private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_CountNumberOfNewRemapTablesJob_EntityQuery_JobHandle_0;

			/// <summary>
			/// UpdateBaseEntityIndexArray has two native overloads, a void one and one that takes
			/// and returns a JobHandle. Each is resolved through its own token.
			/// </summary>
			private static readonly IntPtr NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_CountNumberOfNewRemapTablesJob_EntityQuery_byref_SystemState_0;

			private static readonly IntPtr NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_CountNumberOfNewRemapTablesJob_EntityQuery_JobHandle_byref_SystemState_0;

			private static readonly IntPtr NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_CountNumberOfNewRemapTablesJob_EntityManager_0;

			/// <summary>
			/// Resolves this struct as a nested type of the job, then caches both field pointers by
			/// name and all of its method pointers by token.
			/// </summary>
			static InternalCompilerQueryAndHandleData()
			{
				Il2CppInterop.Runtime.Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, "InternalCompilerQueryAndHandleData");
				Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr);
				NativeFieldInfoPtr___TypeHandle = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "__TypeHandle");
				NativeFieldInfoPtr_DefaultQuery = Il2CppInterop.Runtime.IL2CPP.GetIl2CppField(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "DefaultQuery");
				NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663456);
				NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663457);
				NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663458);
				NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663459);
				NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663460);
				NativeMethodInfoPtr_Run_Public_Void_byref_CountNumberOfNewRemapTablesJob_EntityQuery_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663461);
				NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_CountNumberOfNewRemapTablesJob_EntityQuery_JobHandle_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663462);
				NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_CountNumberOfNewRemapTablesJob_EntityQuery_JobHandle_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663463);
				NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_CountNumberOfNewRemapTablesJob_EntityQuery_byref_SystemState_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663464);
				NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_CountNumberOfNewRemapTablesJob_EntityQuery_JobHandle_byref_SystemState_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663465);
				NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_CountNumberOfNewRemapTablesJob_EntityManager_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100663466);
			}

			/// <summary>
			/// Calls the native static method and returns its int result. The argument array is
			/// null because the method takes no arguments, and IntPtr.Zero is passed as the
			/// instance because the method is static.
			/// </summary>
			[CallerCount(0)]
			public unsafe static int GetRequiredComponentTypeCount()
			{
				IntPtr exc = default(IntPtr);
				void** intPtr = null;
				IntPtr intPtr2 = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0, IntPtr.Zero, (void**)intPtr, ref exc);
				// A native exception comes back through exc. It is raised as a managed exception
				// here, before the result pointer is touched.
				Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(exc);
				// il2cpp_runtime_invoke hands value-type results back boxed, so the object is
				// unboxed and its payload read as an int. For example, a native return of 3
				// arrives as a boxed Int32 whose payload reads back as 3.
				return *(int*)Il2CppInterop.Runtime.IL2CPP.il2cpp_object_unbox(intPtr2);
			}
		}

		/// <summary>
		/// Declares no instance fields. Its static constructor resolves only the pointer for the
		/// static CheckForErrors method, which takes an int.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct InternalCompiler
		{
			private static readonly IntPtr NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0;

			static InternalCompiler()
			{
				// Looked up inside the job's class pointer, the same way the sibling nested struct
				// is.
				Il2CppInterop.Runtime.Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompiler>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob>.NativeClassPtr, "InternalCompiler");
				Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompiler>.NativeClassPtr);
				NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0 = Il2CppInterop.Runtime.IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<CountNumberOfNewRemapTablesJob.InternalCompiler>.NativeClassPtr, 100663469);
			}
		}
	}

	[StructLayout(LayoutKind.Explicit)]
	public partial struct IncreaseRigRemapTableCapacityJob
	{
		/// <summary>
		/// A hash map from Hash128 keys to BoneRemapTableBlob asset references, placed at offset 0
		/// of the native job layout.
		/// </summary>
		[FieldOffset(0)]
		public NativeParallelHashMap<Hash128, BlobAssetReference<BoneRemapTableBlob>> rigToSkinnedMeshRemapTables;

		/// <summary>
		/// A raw pointer, so the job and the code that supplies it work on one shared int rather
		/// than on copies. It sits at byte 16 of the layout, after the map.
		/// </summary>
		[FieldOffset(16)]
		public unsafe int* numberOfNewRemapTables;

		private static readonly IntPtr NativeFieldInfoPtr_rigToSkinnedMeshRemapTables;

		private static readonly IntPtr NativeFieldInfoPtr_numberOfNewRemapTables;

		/// <summary>
		/// Pointer to the job's public Execute, which takes no arguments.
		/// </summary>
		private static readonly IntPtr NativeMethodInfoPtr_Execute_Public_Virtual_Final_New_Void_0;
	}
}
