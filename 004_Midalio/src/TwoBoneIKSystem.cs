/*
 * Mirrors a native ECS system struct, its chunk job, the job's query-and-handle data, the system's
 * handle cache and two pairs of entry-point wrappers, so managed code can lay their memory out and
 * reach their native members. Each type's static constructor first stores its native class
 * pointer, found by assembly, namespace and name for the outer struct and by nested-type name
 * under the parent for every inner type, then caches field-info and method-info handles from that
 * class. The few wrapper methods pass those handles to il2cpp_runtime_invoke, rethrow any native
 * exception, and unbox boxed results. Explicit offsets fix every field's byte position, and nested
 * structs fill fixed spans inside their parents.
 */
using System;
using System.Runtime.InteropServices;
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.InteropTypes;
using Il2CppInterop.Runtime.InteropTypes.Arrays;
using Unity.Entities;
namespace Midalio;

/// <summary>
/// Explicit layout places every field only where its FieldOffset says. The three offsets give the
/// handle cache bytes 0 to 255 and each query the 16 bytes up to the next field.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct TwoBoneIKSystem
{
	/// <summary>
	/// The cache holds four 40-byte lookups at 0, 40, 80 and 120, then the job data at 160. That
	/// data is an 80-byte type handle plus a query. With a query taking 16 bytes, as between 256
	/// and 272, it ends at 160 + 80 + 16 = 256, where the next field starts.
	/// </summary>
	[FieldOffset(0)]
	public TypeHandle __TypeHandle;

	/// <summary>
	/// Begins right after the 256-byte handle cache. Growing any struct nested in __TypeHandle
	/// would push its end past this offset and overlap the query.
	/// </summary>
	[FieldOffset(256)]
	public EntityQuery __query_83362612_0;

	/// <summary>
	/// Last field of the struct. Its offset can change without moving the other two, but moving it
	/// below 272 would overlap the first query.
	/// </summary>
	[FieldOffset(272)]
	public EntityQuery __query_83362612_1;

	/// <summary>
	/// Runs once before the struct's static members are used. The class pointer is stored first
	/// because every field and method lookup below, and every nested type's static constructor,
	/// searches under it.
	/// </summary>
	static TwoBoneIKSystem()
	{
		// The class is found by assembly file, namespace and type name. If any of the three
		// strings stops matching the native metadata, no class is found and every handle resolved
		// below depends on it.
		Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "TwoBoneIKSystem");
		// Runs the native class's static initializer before any of its fields or methods are
		// touched through the cached handles.
		IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr);
		// Field handles are looked up by exact native name, including the leading double
		// underscore and the numeric suffix of each query name.
		NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, "__TypeHandle");
		NativeFieldInfoPtr___query_83362612_0 = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, "__query_83362612_0");
		NativeFieldInfoPtr___query_83362612_1 = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, "__query_83362612_1");
		// Methods are resolved by metadata token, not by name. The ten tokens here run
		// consecutively, one per cached method handle, in the same order as the fields declared
		// below.
		NativeMethodInfoPtr_OnCreate_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, 100665308);
		NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, 100665309);
		NativeMethodInfoPtr___ScheduleViaJobChunkExtension_0_Private_JobHandle_TwoBoneIKJob_EntityQuery_JobHandle_byref_SystemState_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, 100665310);
		NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, 100665311);
		NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, 100665312);
		NativeMethodInfoPtr___codegen__OnCreate_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, 100665313);
		NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, 100665314);
		NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, 100665315);
		NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, 100665316);
		NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, 100665317);
	}

	/// <summary>
	/// Every handle is static readonly. It is written once by the static constructor and shared by
	/// all copies of the struct, so it adds nothing to the explicit instance layout.
	/// </summary>
	private static readonly IntPtr NativeFieldInfoPtr___TypeHandle;

	private static readonly IntPtr NativeFieldInfoPtr___query_83362612_0;

	private static readonly IntPtr NativeFieldInfoPtr___query_83362612_1;

	/// <summary>
	/// Both lifecycle handles name a method that takes the system state by reference. The
	/// compiler-facing create entry further down has the same parameter shape.
	/// </summary>
	private static readonly IntPtr NativeMethodInfoPtr_OnCreate_Public_Virtual_Final_New_Void_byref_SystemState_0;

	private static readonly IntPtr NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0;

	/// <summary>
	/// The private scheduler takes the job, a query, a dependency handle, the state by reference
	/// and a Boolean, and returns a JobHandle.
	/// </summary>
	private static readonly IntPtr NativeMethodInfoPtr___ScheduleViaJobChunkExtension_0_Private_JobHandle_TwoBoneIKJob_EntityQuery_JobHandle_byref_SystemState_Boolean_0;

	private static readonly IntPtr NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;

	private static readonly IntPtr NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0;

	/// <summary>
	/// The three codegen entries each take two raw pointers. This matches the Action&lt;IntPtr,
	/// IntPtr&gt; shape that the delegate wrappers below accept through their implicit conversion.
	/// </summary>
	private static readonly IntPtr NativeMethodInfoPtr___codegen__OnCreate_Internal_Static_Void_IntPtr_IntPtr_0;

	private static readonly IntPtr NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0;

	private static readonly IntPtr NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0;

	/// <summary>
	/// Two public static methods share the name Method and the same IntPtr, IntPtr signature. Only
	/// the PDM suffix and their separate tokens tell them apart.
	/// </summary>
	private static readonly IntPtr NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_0;

	private static readonly IntPtr NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0;

	/// <summary>
	/// Job layout: lookups at 0, 40, 80 and 120, runtimeData at 160 and the handle cache at 208.
	/// That leaves runtimeData 48 bytes and, with the 80-byte cache, makes the job span at least
	/// 288 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct TwoBoneIKJob
	{
		/// <summary>
		/// Pairs the job's per-chunk type handles with the query the job runs against by default.
		/// The 80-byte handle struct comes first and DefaultQuery follows it.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct InternalCompilerQueryAndHandleData
		{
			/// <summary>
			/// Two component type handles 40 bytes apart, one marked RW and one RO in their names.
			/// Each container of this struct reserves 80 bytes for it.
			/// </summary>
			[StructLayout(LayoutKind.Explicit)]
			public struct TypeHandle
			{
				/// <summary>
				/// The RW handle fills the first 40 bytes. The RO handle starts 40 bytes later, the
				/// same stride the ComponentLookup fields use elsewhere in this file.
				/// </summary>
				[FieldOffset(0)]
				public ComponentTypeHandle<TwoBoneIKComponent> __Midalio_TwoBoneIKComponent_RW_ComponentTypeHandle;

				[FieldOffset(40)]
				public ComponentTypeHandle<AnimatorEntityRefComponent> __Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle;

				/// <summary>
				/// Resolved as a nested type of InternalCompilerQueryAndHandleData, so that
				/// parent's class pointer must already be stored when this runs.
				/// </summary>
				static TypeHandle()
				{
					Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "TypeHandle");
					// Inside this struct the bare name TypeHandle binds to this same nested
					// struct, not to TwoBoneIKSystem.TypeHandle, because C# name lookup finds the
					// innermost declaration first.
					IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<TypeHandle>.NativeClassPtr);
					NativeFieldInfoPtr___Midalio_TwoBoneIKComponent_RW_ComponentTypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TypeHandle>.NativeClassPtr, "__Midalio_TwoBoneIKComponent_RW_ComponentTypeHandle");
					NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TypeHandle>.NativeClassPtr, "__Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle");
					// Handle assignment and the per-update refresh are separate methods with their
					// own tokens. Both take the system state by reference, and their tokens follow
					// straight after the job data's eleven.
					NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeHandle>.NativeClassPtr, 100665356);
					NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeHandle>.NativeClassPtr, 100665357);
				}

				private static readonly IntPtr NativeFieldInfoPtr___Midalio_TwoBoneIKComponent_RW_ComponentTypeHandle;

				private static readonly IntPtr NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle;

				private static readonly IntPtr NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;

				private static readonly IntPtr NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0;
			}

			/// <summary>
			/// The handle struct spans 80 bytes from offset 0, which is why DefaultQuery cannot
			/// start before 80.
			/// </summary>
			[FieldOffset(0)]
			public TwoBoneIKJob.InternalCompilerQueryAndHandleData.TypeHandle __TypeHandle;

			/// <summary>
			/// With 16 bytes for the query, this struct is 96 bytes. That matches the span from 160
			/// to 256 it fills inside the system's TypeHandle.
			/// </summary>
			[FieldOffset(80)]
			public EntityQuery DefaultQuery;

			/// <summary>
			/// Calls the native static method with a zero instance pointer, no argument array and
			/// the exception slot passed by reference.
			/// </summary>
			[CallerCount(0)]
			public unsafe static int GetRequiredComponentTypeCount()
			{
				// Receives a native exception object if the call throws. It stays zero when the
				// call succeeds.
				IntPtr intPtr = default(IntPtr);
				IntPtr* argPtrs = null;
				IntPtr intPtr2 = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0, (IntPtr)0, (void**)argPtrs, ref intPtr);
				// The check comes before unboxing, so a failed call throws a managed exception
				// instead of reading a result that was never produced.
				Il2CppException.RaiseExceptionIfNecessary(intPtr);
				// The Int32 result comes back boxed. Unboxing yields a pointer to the value inside
				// the box, which is read here as a four-byte int.
				return *(int*)(void*)IL2CPP.il2cpp_object_unbox(intPtr2);
			}

			/// <summary>
			/// Looked up under TwoBoneIKJob's class pointer, so the job type's static constructor
			/// must have stored that pointer first.
			/// </summary>
			static InternalCompilerQueryAndHandleData()
			{
				Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, "InternalCompilerQueryAndHandleData");
				IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr);
				NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "__TypeHandle");
				NativeFieldInfoPtr_DefaultQuery = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "DefaultQuery");
				// Eleven method tokens run consecutively here, from query assignment through
				// entity-manager assignment, in the same order as the cached fields below.
				NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665345);
				NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665346);
				NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665347);
				NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665348);
				NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665349);
				NativeMethodInfoPtr_Run_Public_Void_byref_TwoBoneIKJob_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665350);
				NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_TwoBoneIKJob_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665351);
				NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_TwoBoneIKJob_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665352);
				NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_TwoBoneIKJob_EntityQuery_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665353);
				NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_TwoBoneIKJob_EntityQuery_JobHandle_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665354);
				NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_TwoBoneIKJob_EntityManager_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665355);
			}

			/// <summary>
			/// Static handles sit outside the instance layout, so the struct stays at its 80-byte
			/// handle plus one query.
			/// </summary>
			private static readonly IntPtr NativeFieldInfoPtr___TypeHandle;

			private static readonly IntPtr NativeFieldInfoPtr_DefaultQuery;

			private static readonly IntPtr NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;

			private static readonly IntPtr NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0;

			private static readonly IntPtr NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0;

			private static readonly IntPtr NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0;

			/// <summary>
			/// Init takes the system state by reference and a Boolean. Run, Schedule and
			/// ScheduleParallel below all take the job by reference and a query.
			/// </summary>
			private static readonly IntPtr NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0;

			private static readonly IntPtr NativeMethodInfoPtr_Run_Public_Void_byref_TwoBoneIKJob_EntityQuery_0;

			private static readonly IntPtr NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_TwoBoneIKJob_EntityQuery_JobHandle_0;

			private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_TwoBoneIKJob_EntityQuery_JobHandle_0;

			/// <summary>
			/// Two overloads share the name UpdateBaseEntityIndexArray: one returns nothing, the
			/// other takes and returns a JobHandle. Each resolves to its own token.
			/// </summary>
			private static readonly IntPtr NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_TwoBoneIKJob_EntityQuery_byref_SystemState_0;

			private static readonly IntPtr NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_TwoBoneIKJob_EntityQuery_JobHandle_byref_SystemState_0;

			private static readonly IntPtr NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_TwoBoneIKJob_EntityManager_0;
		}

		/// <summary>
		/// Declares no instance fields, only a class pointer and one method handle, so its explicit
		/// layout places nothing.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct InternalCompiler
		{
			static InternalCompiler()
			{
				// Resolved as a nested type of the job, like its sibling query-and-handle data
				// struct.
				Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompiler>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, "InternalCompiler");
				IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompiler>.NativeClassPtr);
				// The single method takes one Int32. Its token follows directly after the two
				// tokens of the job data's TypeHandle.
				NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob.InternalCompiler>.NativeClassPtr, 100665358);
			}

			private static readonly IntPtr NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0;
		}

		/// <summary>
		/// First of four 40-byte lookups. The same 40-byte stride is used by the system's own
		/// TypeHandle at 0, 40, 80 and 120.
		/// </summary>
		[FieldOffset(0)]
		public ComponentLookup<RigDefinitionComponent> rigDefLookup;

		/// <summary>
		/// The animator reference lookup sits second here but fourth in the system's TypeHandle, so
		/// values copied between the two must be matched by type, not by position.
		/// </summary>
		[FieldOffset(40)]
		public ComponentLookup<AnimatorEntityRefComponent> animatorEntityRefLookup;

		/// <summary>
		/// These two transform lookups use the Unity.Transforms types by their full names.
		/// </summary>
		[FieldOffset(80)]
		public ComponentLookup<Unity.Transforms.LocalTransform> localTransformLookup;

		[FieldOffset(120)]
		public ComponentLookup<Unity.Transforms.Parent> parentLookup;

		/// <summary>
		/// runtimeData begins at 160 and the handle cache at 208, so it has 48 bytes. A larger
		/// RuntimeAnimationData would overlap __TypeHandle.
		/// </summary>
		[FieldOffset(160)]
		public RuntimeAnimationData runtimeData;

		/// <summary>
		/// This is the same 80-byte struct that opens InternalCompilerQueryAndHandleData. Placed at
		/// 208, it ends at 288.
		/// </summary>
		[FieldOffset(208)]
		public TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData.TypeHandle __TypeHandle;

		/// <summary>
		/// Needs TwoBoneIKSystem's class pointer, since the job is resolved as that type's nested
		/// type named TwoBoneIKJob.
		/// </summary>
		static TwoBoneIKJob()
		{
			Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, "TwoBoneIKJob");
			IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr);
			// Fields are looked up by their native names, which differ from the long names of the
			// matching lookups in the system's TypeHandle.
			NativeFieldInfoPtr_rigDefLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, "rigDefLookup");
			NativeFieldInfoPtr_animatorEntityRefLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, "animatorEntityRefLookup");
			NativeFieldInfoPtr_localTransformLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, "localTransformLookup");
			NativeFieldInfoPtr_parentLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, "parentLookup");
			NativeFieldInfoPtr_runtimeData = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, "runtimeData");
			NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, "__TypeHandle");
			// The job's tokens continue right after the system's, from 100665318 through
			// 100665344: 27 values, one for each cached method handle below.
			NativeMethodInfoPtr_Execute_Private_Void_TwoBoneIKComponent_byref_AnimatorEntityRefComponent_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665318);
			NativeMethodInfoPtr_GetAngleFromCosineLaw_Private_Single_Single_Single_Single_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665319);
			// Two Execute entries are cached. One takes a component and an animator reference by
			// reference; the other takes a chunk, an index, a Boolean and a v128 by reference. The
			// interface-qualified entry at the end shares the chunk signature.
			NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665320);
			NativeMethodInfoPtr___ThrowCodeGenException_Private_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665321);
			// Run, Schedule and ScheduleParallel each come in by-value and ByRef forms, with and
			// without an explicit query, and every overload has its own token.
			NativeMethodInfoPtr_Run_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665322);
			NativeMethodInfoPtr_RunByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665323);
			NativeMethodInfoPtr_Run_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665324);
			NativeMethodInfoPtr_RunByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665325);
			NativeMethodInfoPtr_Schedule_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665326);
			NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665327);
			NativeMethodInfoPtr_Schedule_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665328);
			NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665329);
			NativeMethodInfoPtr_Schedule_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665330);
			NativeMethodInfoPtr_ScheduleByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665331);
			NativeMethodInfoPtr_Schedule_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665332);
			NativeMethodInfoPtr_ScheduleByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665333);
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665334);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665335);
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665336);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665337);
			// Only ScheduleParallel has the extra overload that also takes a NativeArray of Int32,
			// in both by-value and ByRef forms.
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665338);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665339);
			NativeMethodInfoPtr_ScheduleParallel_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665340);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665341);
			NativeMethodInfoPtr_ScheduleParallel_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665342);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665343);
			NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TwoBoneIKJob>.NativeClassPtr, 100665344);
		}

		/// <summary>
		/// Six static field handles, one for each of the six instance fields above. Being static,
		/// they do not change the 288-byte extent.
		/// </summary>
		private static readonly IntPtr NativeFieldInfoPtr_rigDefLookup;

		private static readonly IntPtr NativeFieldInfoPtr_animatorEntityRefLookup;

		private static readonly IntPtr NativeFieldInfoPtr_localTransformLookup;

		private static readonly IntPtr NativeFieldInfoPtr_parentLookup;

		private static readonly IntPtr NativeFieldInfoPtr_runtimeData;

		private static readonly IntPtr NativeFieldInfoPtr___TypeHandle;

		private static readonly IntPtr NativeMethodInfoPtr_Execute_Private_Void_TwoBoneIKComponent_byref_AnimatorEntityRefComponent_0;

		/// <summary>
		/// Handle for the private helper that takes three floats and returns a float.
		/// </summary>
		private static readonly IntPtr NativeMethodInfoPtr_GetAngleFromCosineLaw_Private_Single_Single_Single_Single_0;

		private static readonly IntPtr NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;

		private static readonly IntPtr NativeMethodInfoPtr___ThrowCodeGenException_Private_JobHandle_0;

		/// <summary>
		/// Each ByRef variant has the same parameter list as its by-value partner, so only the name
		/// and token tell each pair apart.
		/// </summary>
		private static readonly IntPtr NativeMethodInfoPtr_Run_Public_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_RunByRef_Public_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_Run_Public_Void_EntityQuery_0;

		private static readonly IntPtr NativeMethodInfoPtr_RunByRef_Public_Void_EntityQuery_0;

		private static readonly IntPtr NativeMethodInfoPtr_Schedule_Public_JobHandle_JobHandle_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_JobHandle_0;

		private static readonly IntPtr NativeMethodInfoPtr_Schedule_Public_JobHandle_EntityQuery_JobHandle_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_EntityQuery_JobHandle_0;

		private static readonly IntPtr NativeMethodInfoPtr_Schedule_Public_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleByRef_Public_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_Schedule_Public_Void_EntityQuery_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleByRef_Public_Void_EntityQuery_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_JobHandle_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_JobHandle_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_Void_EntityQuery_0;

		private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_EntityQuery_0;

		/// <summary>
		/// The interface-qualified Execute is cached apart from the public Execute with the same
		/// parameters. Each has its own token.
		/// </summary>
		private static readonly IntPtr NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;
	}

	/// <summary>
	/// This handle cache sits at offset 0 of the system. Four lookups fill bytes 0 to 159, and the
	/// 96-byte job data fills 160 to 255.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct TypeHandle
	{
		/// <summary>
		/// All four lookups are marked RO in their names, unlike the job data's TypeHandle, which
		/// mixes one RW handle with one RO handle.
		/// </summary>
		[FieldOffset(0)]
		public ComponentLookup<RigDefinitionComponent> __Midalio_RigDefinitionComponent_RO_ComponentLookup;

		[FieldOffset(40)]
		public ComponentLookup<Unity.Transforms.LocalTransform> __Unity_Transforms_LocalTransform_RO_ComponentLookup;

		[FieldOffset(80)]
		public ComponentLookup<Unity.Transforms.Parent> __Unity_Transforms_Parent_RO_ComponentLookup;

		[FieldOffset(120)]
		public ComponentLookup<AnimatorEntityRefComponent> __Midalio_AnimatorEntityRefComponent_RO_ComponentLookup;

		/// <summary>
		/// Embeds the whole job-data struct by value, so its size is part of this layout. Any
		/// change to it moves the end of this cache past 256.
		/// </summary>
		[FieldOffset(160)]
		public TwoBoneIKSystem.TwoBoneIKJob.InternalCompilerQueryAndHandleData __Midalio_TwoBoneIKSystem_TwoBoneIKJob_WithDefaultQuery_JobEntityTypeHandle;

		/// <summary>
		/// Looked up under TwoBoneIKSystem by the nested name TypeHandle. The job data's own
		/// TypeHandle is searched under a different parent, so the two names do not clash.
		/// </summary>
		static TypeHandle()
		{
			Il2CppClassPointerStore<TwoBoneIKSystem.TypeHandle>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, "TypeHandle");
			IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<TwoBoneIKSystem.TypeHandle>.NativeClassPtr);
			NativeFieldInfoPtr___Midalio_RigDefinitionComponent_RO_ComponentLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TypeHandle>.NativeClassPtr, "__Midalio_RigDefinitionComponent_RO_ComponentLookup");
			NativeFieldInfoPtr___Unity_Transforms_LocalTransform_RO_ComponentLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TypeHandle>.NativeClassPtr, "__Unity_Transforms_LocalTransform_RO_ComponentLookup");
			NativeFieldInfoPtr___Unity_Transforms_Parent_RO_ComponentLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TypeHandle>.NativeClassPtr, "__Unity_Transforms_Parent_RO_ComponentLookup");
			NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TypeHandle>.NativeClassPtr, "__Midalio_AnimatorEntityRefComponent_RO_ComponentLookup");
			NativeFieldInfoPtr___Midalio_TwoBoneIKSystem_TwoBoneIKJob_WithDefaultQuery_JobEntityTypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.TypeHandle>.NativeClassPtr, "__Midalio_TwoBoneIKSystem_TwoBoneIKJob_WithDefaultQuery_JobEntityTypeHandle");
			// Only one method handle is cached for this type: handle assignment, which takes the
			// system state by reference.
			NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.TypeHandle>.NativeClassPtr, 100665359);
		}

		private static readonly IntPtr NativeFieldInfoPtr___Midalio_RigDefinitionComponent_RO_ComponentLookup;

		private static readonly IntPtr NativeFieldInfoPtr___Unity_Transforms_LocalTransform_RO_ComponentLookup;

		private static readonly IntPtr NativeFieldInfoPtr___Unity_Transforms_Parent_RO_ComponentLookup;

		private static readonly IntPtr NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentLookup;

		private static readonly IntPtr NativeFieldInfoPtr___Midalio_TwoBoneIKSystem_TwoBoneIKJob_WithDefaultQuery_JobEntityTypeHandle;

		private static readonly IntPtr NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;
	}

	/// <summary>
	/// The attribute records the native nested-type name. The static constructor looks up the part
	/// after the plus sign under the system's class pointer.
	/// </summary>
	[Il2CppInterop.Common.Attributes.ObfuscatedName("Midalio.TwoBoneIKSystem+__codegen__OnCreate_000006E4$PostfixBurstDelegate")]
	public sealed class OnCreatePostfixBurstDelegate : Il2CppSystem.MulticastDelegate
	{
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe void EndInvoke(Il2CppSystem.IAsyncResult result)
		{
			// Called only for its check: it fails if this wrapper has no native object, before the
			// argument slot is built.
			IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
			IntPtr intPtr = default(IntPtr);
			// One stack slot is enough because EndInvoke takes a single argument. The slot holds
			// result's native pointer, which is zero when result is null.
			IntPtr* ptr = stackalloc IntPtr[1];
			*ptr = IL2CPP.Il2CppObjectBaseToPtr((Il2CppObjectBase)result);
			// Invoked on this delegate's own native object. The returned pointer is ignored
			// because the method is void, and only the exception slot is checked.
			IntPtr intPtr2 = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)ptr, ref intPtr);
			Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}

		/// <summary>
		/// Wraps an existing native delegate object by its pointer. No native object is created
		/// here.
		/// </summary>
		public OnCreatePostfixBurstDelegate(IntPtr pointer)
			: base(pointer)
		{
		}

		/// <summary>
		/// Lets a managed Action taking two pointers be used where this delegate is expected,
		/// matching the two-IntPtr signature of the codegen entries cached on the system.
		/// </summary>
		public static implicit operator TwoBoneIKSystem.OnCreatePostfixBurstDelegate(System.Action<IntPtr, IntPtr> action)
		{
			return DelegateSupport.ConvertDelegate<TwoBoneIKSystem.OnCreatePostfixBurstDelegate>(action);
		}

		public static OnCreatePostfixBurstDelegate operator +(OnCreatePostfixBurstDelegate left, OnCreatePostfixBurstDelegate right)
		{
			// Combine works on native delegates and returns the base delegate type, so the result
			// is cast back to this wrapper.
			return ((Il2CppObjectBase)Il2CppSystem.Delegate.Combine(left, right)).Cast<OnCreatePostfixBurstDelegate>();
		}

		public static OnCreatePostfixBurstDelegate operator -(OnCreatePostfixBurstDelegate left, OnCreatePostfixBurstDelegate right)
		{
			// Remove can yield null, for example when right was the only target in left, so the
			// cast runs only on a non-null result.
			Il2CppSystem.Delegate delegate_ = Il2CppSystem.Delegate.Remove(left, right);
			return (delegate_ == null) ? null : ((Il2CppObjectBase)delegate_).Cast<OnCreatePostfixBurstDelegate>();
		}

		static OnCreatePostfixBurstDelegate()
		{
			// Class lookup under the system's pointer, followed by four tokens: the constructor
			// taking an object and a pointer, Invoke, BeginInvoke and EndInvoke.
			Il2CppClassPointerStore<TwoBoneIKSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, "__codegen__OnCreate_000006E4$PostfixBurstDelegate");
			NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr, 100665360);
			NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr, 100665361);
			NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr, 100665362);
			NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr, 100665363);
		}

		private static readonly IntPtr NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;

		private static readonly IntPtr NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;

		private static readonly IntPtr NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;

		private static readonly IntPtr NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;
	}

	/// <summary>
	/// Static holder for the create entry. It exposes a native function pointer and a
	/// deferred-compilation value as properties, and has static methods to initialize it and fetch
	/// the pointer.
	/// </summary>
	[Il2CppInterop.Common.Attributes.ObfuscatedName("Midalio.TwoBoneIKSystem+__codegen__OnCreate_000006E4$BurstDirectCall")]
	public abstract class OnCreateBurstDirectCall : Il2CppSystem.Object
	{
		/// <summary>
		/// Static call with no instance and no arguments. The return value is not used because the
		/// method is void; only the exception slot matters.
		/// </summary>
		[CallerCount(7)]
		[CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe static void Initialize()
		{
			IntPtr intPtr = default(IntPtr);
			IntPtr* argPtrs = null;
			IntPtr intPtr2 = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, (IntPtr)0, (void**)argPtrs, ref intPtr);
			Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}

		/// <summary>
		/// Same call pattern as Initialize, through its own cached handle.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2141773, XrefRangeEnd = 2141783, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe static void Constructor()
		{
			IntPtr intPtr = default(IntPtr);
			IntPtr* argPtrs = null;
			IntPtr intPtr2 = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, (IntPtr)0, (void**)argPtrs, ref intPtr);
			Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}

		/// <summary>
		/// Each read copies the current native static field value into a local. Nothing is cached,
		/// so a value changed natively is seen on the next read.
		/// </summary>
		public unsafe static IntPtr Pointer
		{
			get
			{
				IntPtr result;
				IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, (void*)(&result));
				return result;
			}
		}

		/// <summary>
		/// Read the same way as Pointer. The native field is copied into a pointer-sized local, so
		/// it must be pointer-sized for the copy to fill the local exactly.
		/// </summary>
		public unsafe static IntPtr DeferredCompilation
		{
			get
			{
				IntPtr result;
				IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, (void*)(&result));
				return result;
			}
		}

		/// <summary>
		/// Wraps an existing native object by pointer. The members of this class are all static, so
		/// an instance carries no state of its own.
		/// </summary>
		public OnCreateBurstDirectCall(IntPtr pointer)
			: base(pointer)
		{
		}

		/// <summary>
		/// The native method returns the pointer boxed. After the exception check, the box is
		/// unboxed and its pointer-sized payload is read.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2141751, XrefRangeEnd = 2141773, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe static IntPtr GetFunctionPointer()
		{
			IntPtr intPtr = default(IntPtr);
			IntPtr* argPtrs = null;
			IntPtr intPtr2 = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, (IntPtr)0, (void**)argPtrs, ref intPtr);
			Il2CppException.RaiseExceptionIfNecessary(intPtr);
			return *(IntPtr*)(void*)IL2CPP.il2cpp_object_unbox(intPtr2);
		}

		/// <summary>
		/// Resolves the direct-call class and its two static fields, Pointer and
		/// DeferredCompilation, whose handles the property getters read through.
		/// </summary>
		static OnCreateBurstDirectCall()
		{
			Il2CppClassPointerStore<TwoBoneIKSystem.OnCreateBurstDirectCall>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, "__codegen__OnCreate_000006E4$BurstDirectCall");
			IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreateBurstDirectCall>.NativeClassPtr);
			NativeFieldInfoPtr_Pointer = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreateBurstDirectCall>.NativeClassPtr, "Pointer");
			NativeFieldInfoPtr_DeferredCompilation = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreateBurstDirectCall>.NativeClassPtr, "DeferredCompilation");
			// Five method tokens are cached, including a discard variant that takes the pointer by
			// reference and a static Invoke taking two pointers.
			NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreateBurstDirectCall>.NativeClassPtr, 100665364);
			NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreateBurstDirectCall>.NativeClassPtr, 100665365);
			NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreateBurstDirectCall>.NativeClassPtr, 100665366);
			NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreateBurstDirectCall>.NativeClassPtr, 100665367);
			NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnCreateBurstDirectCall>.NativeClassPtr, 100665369);
		}

		private static readonly IntPtr NativeFieldInfoPtr_Pointer;

		private static readonly IntPtr NativeFieldInfoPtr_DeferredCompilation;

		private static readonly IntPtr NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;

		private static readonly IntPtr NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;

		private static readonly IntPtr NativeMethodInfoPtr_Constructor_Public_Static_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_Initialize_Public_Static_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;
	}

	/// <summary>
	/// Same shape as the create delegate wrapper, bound to the update codegen entry's nested name
	/// shown in the attribute.
	/// </summary>
	[Il2CppInterop.Common.Attributes.ObfuscatedName("Midalio.TwoBoneIKSystem+__codegen__OnUpdate_000006E5$PostfixBurstDelegate")]
	public sealed class OnUpdatePostfixBurstDelegate : Il2CppSystem.MulticastDelegate
	{
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe void EndInvoke(Il2CppSystem.IAsyncResult result)
		{
			// Fails early if this wrapper has no native object, before the single argument slot is
			// filled.
			IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
			IntPtr intPtr = default(IntPtr);
			// A single slot holds result's native pointer, zero for a null result, as the only
			// argument to the native EndInvoke.
			IntPtr* ptr = stackalloc IntPtr[1];
			*ptr = IL2CPP.Il2CppObjectBaseToPtr((Il2CppObjectBase)result);
			IntPtr intPtr2 = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)ptr, ref intPtr);
			Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}

		/// <summary>
		/// Wraps an existing native delegate by pointer without creating one.
		/// </summary>
		public OnUpdatePostfixBurstDelegate(IntPtr pointer)
			: base(pointer)
		{
		}

		/// <summary>
		/// Converts a two-pointer managed Action into this native delegate type, matching the
		/// update codegen entry's two-IntPtr signature.
		/// </summary>
		public static implicit operator TwoBoneIKSystem.OnUpdatePostfixBurstDelegate(System.Action<IntPtr, IntPtr> action)
		{
			return DelegateSupport.ConvertDelegate<TwoBoneIKSystem.OnUpdatePostfixBurstDelegate>(action);
		}

		public static OnUpdatePostfixBurstDelegate operator +(OnUpdatePostfixBurstDelegate left, OnUpdatePostfixBurstDelegate right)
		{
			// The combined native delegate comes back as the base type and is cast back to this
			// wrapper.
			return ((Il2CppObjectBase)Il2CppSystem.Delegate.Combine(left, right)).Cast<OnUpdatePostfixBurstDelegate>();
		}

		public static OnUpdatePostfixBurstDelegate operator -(OnUpdatePostfixBurstDelegate left, OnUpdatePostfixBurstDelegate right)
		{
			// Removing the last matching target can leave null, which is returned as is instead of
			// being cast.
			Il2CppSystem.Delegate delegate_ = Il2CppSystem.Delegate.Remove(left, right);
			return (delegate_ == null) ? null : ((Il2CppObjectBase)delegate_).Cast<OnUpdatePostfixBurstDelegate>();
		}

		static OnUpdatePostfixBurstDelegate()
		{
			// Found under the system's class pointer, followed by its own four tokens for the
			// constructor, Invoke, BeginInvoke and EndInvoke.
			Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, "__codegen__OnUpdate_000006E5$PostfixBurstDelegate");
			NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100665370);
			NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100665371);
			NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100665372);
			NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100665373);
		}

		private static readonly IntPtr NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;

		private static readonly IntPtr NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;

		private static readonly IntPtr NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;

		private static readonly IntPtr NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;
	}

	/// <summary>
	/// Static holder for the update entry, with the same members and call patterns as the create
	/// entry's holder, resolved through its own nested name and tokens.
	/// </summary>
	[Il2CppInterop.Common.Attributes.ObfuscatedName("Midalio.TwoBoneIKSystem+__codegen__OnUpdate_000006E5$BurstDirectCall")]
	public abstract class OnUpdateBurstDirectCall : Il2CppSystem.Object
	{
		[CallerCount(7)]
		[CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe static void Initialize()
		{
			// Static invoke with a zero instance and no arguments. A native exception surfaces
			// through the check that follows.
			IntPtr intPtr = default(IntPtr);
			IntPtr* argPtrs = null;
			IntPtr intPtr2 = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, (IntPtr)0, (void**)argPtrs, ref intPtr);
			Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}

		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2141859, XrefRangeEnd = 2141869, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe static void Constructor()
		{
			// Same no-argument static pattern, through the Constructor handle.
			IntPtr intPtr = default(IntPtr);
			IntPtr* argPtrs = null;
			IntPtr intPtr2 = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, (IntPtr)0, (void**)argPtrs, ref intPtr);
			Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}

		/// <summary>
		/// Reads the native static field on every access. Its value is not kept between reads.
		/// </summary>
		public unsafe static IntPtr Pointer
		{
			get
			{
				IntPtr result;
				IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, (void*)(&result));
				return result;
			}
		}

		/// <summary>
		/// Fills a pointer-sized local from the native static field, so that field must be
		/// pointer-sized as well.
		/// </summary>
		public unsafe static IntPtr DeferredCompilation
		{
			get
			{
				IntPtr result;
				IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, (void*)(&result));
				return result;
			}
		}

		public OnUpdateBurstDirectCall(IntPtr pointer)
			: base(pointer)
		{
		}

		/// <summary>
		/// The exception is checked before the boxed IntPtr result is unboxed and dereferenced, so
		/// a failed call never reaches the read.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2141837, XrefRangeEnd = 2141859, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe static IntPtr GetFunctionPointer()
		{
			IntPtr intPtr = default(IntPtr);
			IntPtr* argPtrs = null;
			IntPtr intPtr2 = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, (IntPtr)0, (void**)argPtrs, ref intPtr);
			Il2CppException.RaiseExceptionIfNecessary(intPtr);
			return *(IntPtr*)(void*)IL2CPP.il2cpp_object_unbox(intPtr2);
		}

		/// <summary>
		/// Needs the system's class pointer to find the nested type, then runs its native
		/// initializer before fields and methods are looked up.
		/// </summary>
		static OnUpdateBurstDirectCall()
		{
			Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdateBurstDirectCall>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<TwoBoneIKSystem>.NativeClassPtr, "__codegen__OnUpdate_000006E5$BurstDirectCall");
			IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdateBurstDirectCall>.NativeClassPtr);
			NativeFieldInfoPtr_Pointer = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdateBurstDirectCall>.NativeClassPtr, "Pointer");
			NativeFieldInfoPtr_DeferredCompilation = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdateBurstDirectCall>.NativeClassPtr, "DeferredCompilation");
			NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdateBurstDirectCall>.NativeClassPtr, 100665374);
			NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdateBurstDirectCall>.NativeClassPtr, 100665375);
			NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdateBurstDirectCall>.NativeClassPtr, 100665376);
			NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdateBurstDirectCall>.NativeClassPtr, 100665377);
			// The static two-pointer Invoke handle is the last one resolved for the update entry.
			NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TwoBoneIKSystem.OnUpdateBurstDirectCall>.NativeClassPtr, 100665379);
		}

		private static readonly IntPtr NativeFieldInfoPtr_Pointer;

		private static readonly IntPtr NativeFieldInfoPtr_DeferredCompilation;

		private static readonly IntPtr NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;

		private static readonly IntPtr NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;

		private static readonly IntPtr NativeMethodInfoPtr_Constructor_Public_Static_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_Initialize_Public_Static_Void_0;

		private static readonly IntPtr NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;
	}
}
