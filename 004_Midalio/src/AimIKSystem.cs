/*
 * Mirrors, for managed code, the native AimIKSystem struct hosted in an IL2CPP runtime, together
 * with its nested job, handle-block and delegate types. This lets managed code read their memory
 * at fixed offsets and call a few of their native methods. Each type's static constructor resolves
 * the native class pointer, most also run native class initialisation, and then field and method
 * handles are cached by name or by metadata token. Nested types find themselves through the
 * enclosing type's pointer in Il2CppClassPointerStore, so that pointer has to be stored first. The
 * wrapper methods pass a cached handle to il2cpp_runtime_invoke, rethrow any native exception, and
 * unbox the returned value when there is one.
 */
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.InteropTypes;
using System;
using System.Runtime.InteropServices;
using Unity.Entities;
using Unity.Transforms;

#nullable enable
namespace Midalio;

/// <summary>
/// Explicit layout lets each FieldOffset below put a field where the native struct keeps it. A
/// managed copy of native memory is only read correctly while these offsets match the native ones.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct AimIKSystem
{
	/// <summary>
	/// Handles to the native field descriptors, filled once in the static constructor. They let the
	/// IL2CPP API address fields by descriptor instead of by offset.
	/// </summary>
	private static readonly IntPtr NativeFieldInfoPtr___TypeHandle;
	private static readonly IntPtr NativeFieldInfoPtr___query_1527039711_0;
	private static readonly IntPtr NativeFieldInfoPtr___query_1527039711_1;
	/// <summary>
	/// Each name spells out the native method name, its visibility and its parameter types. The
	/// handle itself comes from a token lookup in the static constructor, not from this name.
	/// </summary>
	private static readonly IntPtr NativeMethodInfoPtr_OnCreate_Public_Virtual_Final_New_Void_byref_SystemState_0;
	private static readonly IntPtr NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0;
	private static readonly IntPtr NativeMethodInfoPtr___ScheduleViaJobChunkExtension_0_Private_JobHandle_AimIKJob_EntityQuery_JobHandle_byref_SystemState_Boolean_0;
	private static readonly IntPtr NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;
	private static readonly IntPtr NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0;
	private static readonly IntPtr NativeMethodInfoPtr___codegen__OnCreate_Internal_Static_Void_IntPtr_IntPtr_0;
	private static readonly IntPtr NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0;
	private static readonly IntPtr NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0;
	private static readonly IntPtr NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_0;
	private static readonly IntPtr NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0;

	/// <summary>
	/// The handle block takes the first 288 bytes, because the next field starts at offset 288.
	/// </summary>
	[FieldOffset(0)]
	public AimIKSystem.TypeHandle __TypeHandle;

	/// <summary>
	/// The two queries sit 16 bytes apart (288 and 304), which is the room this layout gives one
	/// EntityQuery value.
	/// </summary>
	[FieldOffset(288)]
	public EntityQuery __query_1527039711_0;

	/// <summary>
	/// Last mirrored field of the system; the layout places nothing after offset 304.
	/// </summary>
	[FieldOffset(304)]
	public EntityQuery __query_1527039711_1;

	/// <summary>
	/// Runs once, before any static member is first used. The class pointer must be set on the
	/// first line because every later field and method lookup is made against it.
	/// </summary>
	static AimIKSystem()
	{
		// Finds the native class by assembly file, namespace and type name. The result is
		// published in the shared store, where the nested types below read their enclosing class
		// from.
		Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "AimIKSystem");
		// Initialises the native class so its static state is ready before any handle into it is
		// used.
		IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr);
		// Fields are found by their exact native name strings. Renaming a managed field leaves
		// these lookups intact, but changing a string changes which native field is bound.
		NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, "__TypeHandle");
		NativeFieldInfoPtr___query_1527039711_0 = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, "__query_1527039711_0");
		NativeFieldInfoPtr___query_1527039711_1 = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, "__query_1527039711_1");
		// Methods are resolved by token against this class pointer, so each handle is bound to
		// whatever native method of this class carries that token.
		NativeMethodInfoPtr_OnCreate_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, 100665085);
		NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, 100665086);
		NativeMethodInfoPtr___ScheduleViaJobChunkExtension_0_Private_JobHandle_AimIKJob_EntityQuery_JobHandle_byref_SystemState_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, 100665087);
		NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, 100665088);
		NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, 100665089);
		NativeMethodInfoPtr___codegen__OnCreate_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, 100665090);
		NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, 100665091);
		NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, 100665092);
		NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, 100665093);
		NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, 100665094);
	}

	/// <summary>
	/// Mirror of the job struct the system schedules. Its offsets must match the native job so that
	/// a copy made here carries the lookups and runtime data in the right places.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct AimIKJob
	{
		/// <summary>
		/// Descriptors for the job's six native fields: four lookups, the runtime data and the
		/// embedded handle block. All are resolved by name in the static constructor below.
		/// </summary>
		private static readonly IntPtr NativeFieldInfoPtr_rigDefLookup;
		private static readonly IntPtr NativeFieldInfoPtr_localTransformLookup;
		private static readonly IntPtr NativeFieldInfoPtr_parentLookup;
		private static readonly IntPtr NativeFieldInfoPtr_boneEntityRefLookup;
		private static readonly IntPtr NativeFieldInfoPtr_runtimeData;
		private static readonly IntPtr NativeFieldInfoPtr___TypeHandle;
		/// <summary>
		/// Two Execute handles are kept apart. One takes the per-entity AimIKComponent, the
		/// AnimatorEntityRefComponent and the bone buffer; the other takes the chunk-level
		/// arguments.
		/// </summary>
		private static readonly IntPtr NativeMethodInfoPtr_Execute_Private_Void_AimIKComponent_byref_AnimatorEntityRefComponent_byref_DynamicBuffer_1_AimIKAffectedBoneComponent_0;
		/// <summary>
		/// The chunk-level Execute has a separate handle from the explicit IJobChunk.Execute
		/// implementation cached at the end of this list.
		/// </summary>
		private static readonly IntPtr NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;
		private static readonly IntPtr NativeMethodInfoPtr___ThrowCodeGenException_Private_JobHandle_0;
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
		private static readonly IntPtr NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;

		/// <summary>
		/// The four component lookups are spaced 40 bytes apart (0, 40, 80, 120), the stride this
		/// layout gives one ComponentLookup.
		/// </summary>
		[FieldOffset(0)]
		public ComponentLookup<RigDefinitionComponent> rigDefLookup;

		[FieldOffset(40)]
		public ComponentLookup<LocalTransform> localTransformLookup;

		[FieldOffset(80)]
		public ComponentLookup<Parent> parentLookup;

		[FieldOffset(120)]
		public ComponentLookup<AnimatorEntityRefComponent> boneEntityRefLookup;

		/// <summary>
		/// runtimeData runs from offset 160 to 208, so the layout gives it 48 bytes before the
		/// embedded handle block begins.
		/// </summary>
		[FieldOffset(160)]
		public RuntimeAnimationData runtimeData;

		/// <summary>
		/// Handle block for the job's default query, of the TypeHandle type nested in
		/// InternalCompilerQueryAndHandleData further down.
		/// </summary>
		[FieldOffset(208)]
		public AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData.TypeHandle __TypeHandle;

		/// <summary>
		/// Same pattern as the outer static constructor. The class is found as a nested type of
		/// AimIKSystem, so it relies on AimIKSystem's pointer already being in the store.
		/// </summary>
		static AimIKJob()
		{
			// The string "AimIKJob" must match the native nested type name exactly for this
			// lookup.
			Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, "AimIKJob");
			IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr);
			// These native field names are identical to the managed field names declared above.
			NativeFieldInfoPtr_rigDefLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, "rigDefLookup");
			NativeFieldInfoPtr_localTransformLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, "localTransformLookup");
			NativeFieldInfoPtr_parentLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, "parentLookup");
			NativeFieldInfoPtr_boneEntityRefLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, "boneEntityRefLookup");
			NativeFieldInfoPtr_runtimeData = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, "runtimeData");
			NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, "__TypeHandle");
			// The handles cover Execute, Run, Schedule and ScheduleParallel, each in plain and
			// ByRef forms and with or without an EntityQuery. Each handle is tied to its own
			// token.
			NativeMethodInfoPtr_Execute_Private_Void_AimIKComponent_byref_AnimatorEntityRefComponent_byref_DynamicBuffer_1_AimIKAffectedBoneComponent_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665095);
			NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665096);
			NativeMethodInfoPtr___ThrowCodeGenException_Private_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665097);
			NativeMethodInfoPtr_Run_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665098);
			NativeMethodInfoPtr_RunByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665099);
			NativeMethodInfoPtr_Run_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665100);
			NativeMethodInfoPtr_RunByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665101);
			NativeMethodInfoPtr_Schedule_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665102);
			NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665103);
			NativeMethodInfoPtr_Schedule_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665104);
			NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665105);
			NativeMethodInfoPtr_Schedule_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665106);
			NativeMethodInfoPtr_ScheduleByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665107);
			NativeMethodInfoPtr_Schedule_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665108);
			NativeMethodInfoPtr_ScheduleByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665109);
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665110);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665111);
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665112);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665113);
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665114);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665115);
			NativeMethodInfoPtr_ScheduleParallel_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665116);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665117);
			NativeMethodInfoPtr_ScheduleParallel_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665118);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665119);
			NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, 100665120);
		}

		/// <summary>
		/// Mirror of the job's query-and-handle data: the type handle block at offset 0 and the
		/// default query at offset 112.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct InternalCompilerQueryAndHandleData
		{
			/// <summary>
			/// Field and method handles for this data block. Of its methods, only
			/// GetRequiredComponentTypeCount gets a managed wrapper in this struct.
			/// </summary>
			private static readonly IntPtr NativeFieldInfoPtr___TypeHandle;
			private static readonly IntPtr NativeFieldInfoPtr_DefaultQuery;
			private static readonly IntPtr NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;
			private static readonly IntPtr NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0;
			private static readonly IntPtr NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0;
			private static readonly IntPtr NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0;
			private static readonly IntPtr NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0;
			private static readonly IntPtr NativeMethodInfoPtr_Run_Public_Void_byref_AimIKJob_EntityQuery_0;
			private static readonly IntPtr NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_AimIKJob_EntityQuery_JobHandle_0;
			private static readonly IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_AimIKJob_EntityQuery_JobHandle_0;
			private static readonly IntPtr NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_AimIKJob_EntityQuery_byref_SystemState_0;
			private static readonly IntPtr NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_AimIKJob_EntityQuery_JobHandle_byref_SystemState_0;
			private static readonly IntPtr NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_AimIKJob_EntityManager_0;

			/// <summary>
			/// The DefaultQuery offset that follows bounds this handle block to offsets 0 through
			/// 111.
			/// </summary>
			[FieldOffset(0)]
			public AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData.TypeHandle __TypeHandle;

			/// <summary>
			/// DefaultQuery starts at 112 and takes 16 bytes, as the outer query spacing shows, so
			/// the whole block is 128 bytes. That is exactly the room between offsets 160 and 288
			/// in AimIKSystem.TypeHandle, where this struct is embedded.
			/// </summary>
			[FieldOffset(112)]
			public EntityQuery DefaultQuery;

			/// <summary>
			/// Resolved as a nested type of AimIKJob, so AimIKJob's class pointer must already be
			/// in the store.
			/// </summary>
			static InternalCompilerQueryAndHandleData()
			{
				Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, "InternalCompilerQueryAndHandleData");
				IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr);
				NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "__TypeHandle");
				NativeFieldInfoPtr_DefaultQuery = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "DefaultQuery");
				NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665121);
				// Apart from the query-assignment and initialisation methods, the handles include
				// Run, Schedule and ScheduleParallel variants taking the job by reference. They
				// also cover two UpdateBaseEntityIndexArray overloads and AssignEntityManager.
				NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665122);
				NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665123);
				NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665124);
				NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665125);
				NativeMethodInfoPtr_Run_Public_Void_byref_AimIKJob_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665126);
				NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_AimIKJob_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665127);
				NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_AimIKJob_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665128);
				NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_AimIKJob_EntityQuery_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665129);
				NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_AimIKJob_EntityQuery_JobHandle_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665130);
				NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_AimIKJob_EntityManager_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, 100665131);
			}

			/// <summary>
			/// Calls the native static method. No instance is passed, so the object pointer is
			/// IntPtr.Zero, and the argument array is null because the method takes no parameters.
			/// </summary>
			[CallerCount(0)]
			public unsafe static int GetRequiredComponentTypeCount()
			{
				IntPtr exception = default(IntPtr);
				// il2cpp_runtime_invoke returns an object pointer even for a value-type result, so
				// the int comes back boxed.
				IntPtr result = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0, IntPtr.Zero, (void**)null, ref exception);
				// Turns a native exception reported through exception into a managed throw, before
				// the result is read.
				Il2CppException.RaiseExceptionIfNecessary(exception);
				// Unboxing yields a pointer to the stored int, which is dereferenced and returned
				// by value.
				return *(int*)(void*)IL2CPP.il2cpp_object_unbox(result);
			}

			/// <summary>
			/// Mirror of the job's chunk type handles: two component type handles and one buffer
			/// type handle, at offsets 0, 40 and 80.
			/// </summary>
			[StructLayout(LayoutKind.Explicit)]
			public struct TypeHandle
			{
				private static readonly IntPtr NativeFieldInfoPtr___Midalio_AimIKComponent_RW_ComponentTypeHandle;
				private static readonly IntPtr NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle;
				private static readonly IntPtr NativeFieldInfoPtr___Midalio_AimIKAffectedBoneComponent_RO_BufferTypeHandle;
				private static readonly IntPtr NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;
				private static readonly IntPtr NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0;

				/// <summary>
				/// Type handle for AimIKComponent, spaced 40 bytes before the next handle.
				/// </summary>
				[FieldOffset(0)]
				public ComponentTypeHandle<AimIKComponent> __Midalio_AimIKComponent_RW_ComponentTypeHandle;

				[FieldOffset(40)]
				public ComponentTypeHandle<AnimatorEntityRefComponent> __Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle;

				/// <summary>
				/// This is the last field, and the enclosing struct places DefaultQuery at 112. The
				/// layout therefore leaves this buffer handle at most 32 bytes (112 − 80).
				/// </summary>
				[FieldOffset(80)]
				public BufferTypeHandle<AimIKAffectedBoneComponent> __Midalio_AimIKAffectedBoneComponent_RO_BufferTypeHandle;

				/// <summary>
				/// Resolved through InternalCompilerQueryAndHandleData's pointer, three levels
				/// below AimIKSystem, so each enclosing type's pointer must be stored before this
				/// runs.
				/// </summary>
				static TypeHandle()
				{
					Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "TypeHandle");
					IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr);
					NativeFieldInfoPtr___Midalio_AimIKComponent_RW_ComponentTypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, "__Midalio_AimIKComponent_RW_ComponentTypeHandle");
					NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, "__Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle");
					NativeFieldInfoPtr___Midalio_AimIKAffectedBoneComponent_RO_BufferTypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, "__Midalio_AimIKAffectedBoneComponent_RO_BufferTypeHandle");
					// The AssignHandles and Update handles are cached here, keyed to consecutive
					// tokens.
					NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, 100665132);
					NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr, 100665133);
				}
			}
		}

		/// <summary>
		/// Holds one method handle, for CheckForErrors taking an Int32, and mirrors no fields.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct InternalCompiler
		{
			private static readonly IntPtr NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0;

			static InternalCompiler()
			{
				// Found as a nested type of AimIKJob, beside InternalCompilerQueryAndHandleData.
				Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompiler>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AimIKSystem.AimIKJob>.NativeClassPtr, "InternalCompiler");
				IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompiler>.NativeClassPtr);
				NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.AimIKJob.InternalCompiler>.NativeClassPtr, 100665134);
			}
		}
	}

	/// <summary>
	/// Mirror of the system-level handle block stored at offset 0 of AimIKSystem. It holds four
	/// component lookups plus an embedded copy of the job's query-and-handle data.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct TypeHandle
	{
		/// <summary>
		/// Descriptors resolved by the exact native field names, which differ from the job's own
		/// lookup field names.
		/// </summary>
		private static readonly IntPtr NativeFieldInfoPtr___Midalio_RigDefinitionComponent_RO_ComponentLookup;
		private static readonly IntPtr NativeFieldInfoPtr___Unity_Transforms_LocalTransform_RO_ComponentLookup;
		private static readonly IntPtr NativeFieldInfoPtr___Unity_Transforms_Parent_RO_ComponentLookup;
		private static readonly IntPtr NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentLookup;
		private static readonly IntPtr NativeFieldInfoPtr___Midalio_AimIKSystem_AimIKJob_WithDefaultQuery_JobEntityTypeHandle;
		private static readonly IntPtr NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;

		/// <summary>
		/// Same types and offsets as the job's rigDefLookup, localTransformLookup, parentLookup and
		/// boneEntityRefLookup, so the first 160 bytes of this block and of AimIKJob have the same
		/// layout.
		/// </summary>
		[FieldOffset(0)]
		public ComponentLookup<RigDefinitionComponent> __Midalio_RigDefinitionComponent_RO_ComponentLookup;

		[FieldOffset(40)]
		public ComponentLookup<LocalTransform> __Unity_Transforms_LocalTransform_RO_ComponentLookup;

		[FieldOffset(80)]
		public ComponentLookup<Parent> __Unity_Transforms_Parent_RO_ComponentLookup;

		[FieldOffset(120)]
		public ComponentLookup<AnimatorEntityRefComponent> __Midalio_AnimatorEntityRefComponent_RO_ComponentLookup;

		/// <summary>
		/// Embedded at 160 with a size of 128, so it ends at 288, exactly where AimIKSystem's first
		/// query begins.
		/// </summary>
		[FieldOffset(160)]
		public AimIKSystem.AimIKJob.InternalCompilerQueryAndHandleData __Midalio_AimIKSystem_AimIKJob_WithDefaultQuery_JobEntityTypeHandle;

		/// <summary>
		/// Resolved as a nested type of AimIKSystem under the name "TypeHandle". The job data's own
		/// TypeHandle is found under a different parent pointer, so the two lookups do not collide.
		/// </summary>
		static TypeHandle()
		{
			Il2CppClassPointerStore<AimIKSystem.TypeHandle>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, "TypeHandle");
			IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<AimIKSystem.TypeHandle>.NativeClassPtr);
			NativeFieldInfoPtr___Midalio_RigDefinitionComponent_RO_ComponentLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.TypeHandle>.NativeClassPtr, "__Midalio_RigDefinitionComponent_RO_ComponentLookup");
			NativeFieldInfoPtr___Unity_Transforms_LocalTransform_RO_ComponentLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.TypeHandle>.NativeClassPtr, "__Unity_Transforms_LocalTransform_RO_ComponentLookup");
			NativeFieldInfoPtr___Unity_Transforms_Parent_RO_ComponentLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.TypeHandle>.NativeClassPtr, "__Unity_Transforms_Parent_RO_ComponentLookup");
			NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentLookup = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.TypeHandle>.NativeClassPtr, "__Midalio_AnimatorEntityRefComponent_RO_ComponentLookup");
			NativeFieldInfoPtr___Midalio_AimIKSystem_AimIKJob_WithDefaultQuery_JobEntityTypeHandle = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<AimIKSystem.TypeHandle>.NativeClassPtr, "__Midalio_AimIKSystem_AimIKJob_WithDefaultQuery_JobEntityTypeHandle");
			// For this block, only AssignHandles has a cached handle.
			NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<AimIKSystem.TypeHandle>.NativeClassPtr, 100665135);
		}
	}

	/// <summary>
	/// The string in this attribute matches the nested type name passed to GetIl2CppNestedType
	/// below, so the two must change together.
	/// </summary>
	[ObfuscatedName("Midalio.AimIKSystem+__codegen__OnCreate_00000647$PostfixBurstDelegate")]
	public sealed class OnCreatePostfixBurstDelegate : Il2CppSystem.MulticastDelegate
	{
		/// <summary>
		/// Handles for the delegate's constructor and its Invoke, BeginInvoke and EndInvoke
		/// methods, each resolved by token.
		/// </summary>
		private static readonly IntPtr NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;
		private static readonly IntPtr NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;
		private static readonly IntPtr NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;
		private static readonly IntPtr NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;

		/// <summary>
		/// Unlike most static constructors here, this one does not call il2cpp_runtime_class_init.
		/// It only stores the class pointer and the method handles.
		/// </summary>
		static OnCreatePostfixBurstDelegate()
		{
			Il2CppClassPointerStore<OnCreatePostfixBurstDelegate>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, "__codegen__OnCreate_00000647$PostfixBurstDelegate");
			NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnCreatePostfixBurstDelegate>.NativeClassPtr, 100665136);
			NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnCreatePostfixBurstDelegate>.NativeClassPtr, 100665137);
			NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnCreatePostfixBurstDelegate>.NativeClassPtr, 100665138);
			NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnCreatePostfixBurstDelegate>.NativeClassPtr, 100665139);
		}

		/// <summary>
		/// Forwards EndInvoke to the native delegate instance, with the async result as its one
		/// argument.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe void EndInvoke(Il2CppSystem.IAsyncResult result)
		{
			IL2CPP.Il2CppObjectBaseToPtrNotNull((Il2CppObjectBase)this);
			IntPtr exception = default(IntPtr);
			// A single stack-allocated argument slot holds the native pointer of result. The
			// nullable-typed conversion is used for it, while this goes through the not-null
			// variant.
			void** args = stackalloc void*[1];
			*args = (void*)IL2CPP.Il2CppObjectBaseToPtr((Il2CppObjectBase?)result);
			// Invokes against this delegate's native instance; a native exception is written to
			// exception instead of propagating.
			IntPtr returnValue = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, IL2CPP.Il2CppObjectBaseToPtrNotNull((Il2CppObjectBase)this), (void**)args, ref exception);
			// Rethrows any native exception from EndInvoke as a managed one.
			Il2CppException.RaiseExceptionIfNecessary(exception);
		}

		/// <summary>
		/// Wraps an existing native delegate object given by its pointer; no new native object is
		/// created.
		/// </summary>
		public OnCreatePostfixBurstDelegate(IntPtr pointer)
			: base(pointer)
		{
		}

		/// <summary>
		/// Lets a managed Action&lt;IntPtr, IntPtr&gt; be used wherever this delegate type is
		/// expected. DelegateSupport builds a native delegate of this type that calls the action.
		/// </summary>
		public static implicit operator OnCreatePostfixBurstDelegate(Action<IntPtr, IntPtr> action)
		{
			return DelegateSupport.ConvertDelegate<OnCreatePostfixBurstDelegate>((Delegate)action);
		}

		/// <summary>
		/// Combines the two invocation lists through the native Delegate.Combine, then casts the
		/// combined native object back to this wrapper type.
		/// </summary>
		public static OnCreatePostfixBurstDelegate operator +(OnCreatePostfixBurstDelegate left, OnCreatePostfixBurstDelegate right)
		{
			return ((Il2CppObjectBase)Il2CppSystem.Delegate.Combine((Il2CppSystem.Delegate?)left, (Il2CppSystem.Delegate?)right)).Cast<OnCreatePostfixBurstDelegate>();
		}

		/// <summary>
		/// Removes right's invocation list from left through the native Delegate.Remove; removing
		/// every target leaves null.
		/// </summary>
		public static OnCreatePostfixBurstDelegate operator -(OnCreatePostfixBurstDelegate left, OnCreatePostfixBurstDelegate right)
		{
			Il2CppSystem.Delegate obj = Il2CppSystem.Delegate.Remove((Il2CppSystem.Delegate?)left, (Il2CppSystem.Delegate?)right);
			// Only a non-null result is cast, so removing the last target returns null instead of
			// attempting a cast on nothing.
			if (obj != null)
			{
				obj = ((Il2CppObjectBase)obj).Cast<OnCreatePostfixBurstDelegate>();
			}
			return (OnCreatePostfixBurstDelegate)obj;
		}
	}

	/// <summary>
	/// Static accessors for the native direct-call class of OnCreate. They expose its Pointer and
	/// DeferredCompilation fields and its GetFunctionPointer, Constructor and Initialize methods.
	/// </summary>
	[ObfuscatedName("Midalio.AimIKSystem+__codegen__OnCreate_00000647$BurstDirectCall")]
	public abstract class OnCreateBurstDirectCall : Il2CppSystem.Object
	{
		/// <summary>
		/// Static field descriptors; the properties below read through them from native memory on
		/// every access.
		/// </summary>
		private static readonly IntPtr NativeFieldInfoPtr_Pointer;
		private static readonly IntPtr NativeFieldInfoPtr_DeferredCompilation;
		private static readonly IntPtr NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;
		private static readonly IntPtr NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;
		private static readonly IntPtr NativeMethodInfoPtr_Constructor_Public_Static_Void_0;
		private static readonly IntPtr NativeMethodInfoPtr_Initialize_Public_Static_Void_0;
		private static readonly IntPtr NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;

		/// <summary>
		/// Resolved as a nested type of AimIKSystem, then class-initialised so the native static
		/// initialisation has run before the properties read its fields.
		/// </summary>
		static OnCreateBurstDirectCall()
		{
			Il2CppClassPointerStore<OnCreateBurstDirectCall>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, "__codegen__OnCreate_00000647$BurstDirectCall");
			IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<OnCreateBurstDirectCall>.NativeClassPtr);
			NativeFieldInfoPtr_Pointer = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<OnCreateBurstDirectCall>.NativeClassPtr, "Pointer");
			NativeFieldInfoPtr_DeferredCompilation = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<OnCreateBurstDirectCall>.NativeClassPtr, "DeferredCompilation");
			NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnCreateBurstDirectCall>.NativeClassPtr, 100665140);
			NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnCreateBurstDirectCall>.NativeClassPtr, 100665141);
			NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnCreateBurstDirectCall>.NativeClassPtr, 100665142);
			NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnCreateBurstDirectCall>.NativeClassPtr, 100665143);
			NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnCreateBurstDirectCall>.NativeClassPtr, 100665145);
		}

		/// <summary>
		/// Reads the native static field on each access and caches nothing managed-side, so a later
		/// native change to Pointer is seen on the next read.
		/// </summary>
		public unsafe static IntPtr Pointer
		{
			get
			{
				IntPtr value = default(IntPtr);
				// The field value is copied into value through its address; value is zeroed first,
				// so it holds no stale data before the copy.
				IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, &value);
				return value;
			}
		}

		/// <summary>
		/// Uses the same read pattern as Pointer, applied to the DeferredCompilation field.
		/// </summary>
		public unsafe static IntPtr DeferredCompilation
		{
			get
			{
				IntPtr value = default(IntPtr);
				IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, &value);
				return value;
			}
		}

		/// <summary>
		/// Calls the native static GetFunctionPointer with no arguments and returns the raw pointer
		/// it produces.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2140511, XrefRangeEnd = 2140533, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public static unsafe IntPtr GetFunctionPointer()
		{
			IntPtr exception = default(IntPtr);
			// Static call, so both the instance pointer and the argument array are null.
			IntPtr result = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, IntPtr.Zero, (void**)null, ref exception);
			Il2CppException.RaiseExceptionIfNecessary(exception);
			// The IntPtr result arrives boxed; it is unboxed and dereferenced to get the pointer
			// value.
			return *(IntPtr*)(void*)IL2CPP.il2cpp_object_unbox(result);
		}

		/// <summary>
		/// Runs the native static Constructor method; a native exception from it is rethrown in
		/// managed code.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2140533, XrefRangeEnd = 2140543, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe static void Constructor()
		{
			IntPtr exc = default(IntPtr);
			IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, IntPtr.Zero, (void**)null, ref exc);
			Il2CppException.RaiseExceptionIfNecessary(exc);
		}

		/// <summary>
		/// Runs the native static Initialize method with no arguments. The only effect visible on
		/// the managed side is a possible rethrown exception.
		/// </summary>
		[CallerCount(7)]
		[CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe static void Initialize()
		{
			IntPtr exc = default(IntPtr);
			IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, IntPtr.Zero, (void**)null, ref exc);
			Il2CppException.RaiseExceptionIfNecessary(exc);
		}

		/// <summary>
		/// Wraps an existing native object by pointer; since the class is abstract, this is
		/// reachable only from a derived type.
		/// </summary>
		public OnCreateBurstDirectCall(IntPtr pointer)
			: base(pointer)
		{
		}
	}

	/// <summary>
	/// OnUpdate counterpart of OnCreatePostfixBurstDelegate, following the same pattern with its
	/// own tokens and nested type name.
	/// </summary>
	[ObfuscatedName("Midalio.AimIKSystem+__codegen__OnUpdate_00000648$PostfixBurstDelegate")]
	public sealed class OnUpdatePostfixBurstDelegate : Il2CppSystem.MulticastDelegate
	{
		private static readonly IntPtr NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;
		private static readonly IntPtr NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;
		private static readonly IntPtr NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;
		private static readonly IntPtr NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;

		/// <summary>
		/// Like the OnCreate delegate, this stores the class pointer and method handles without
		/// calling il2cpp_runtime_class_init.
		/// </summary>
		static OnUpdatePostfixBurstDelegate()
		{
			Il2CppClassPointerStore<OnUpdatePostfixBurstDelegate>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, "__codegen__OnUpdate_00000648$PostfixBurstDelegate");
			NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100665146);
			NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100665147);
			NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100665148);
			NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnUpdatePostfixBurstDelegate>.NativeClassPtr, 100665149);
		}

		/// <summary>
		/// Forwards EndInvoke with the async result as the only argument, and rethrows a native
		/// exception if one is reported.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe void EndInvoke(Il2CppSystem.IAsyncResult result)
		{
			IL2CPP.Il2CppObjectBaseToPtrNotNull((Il2CppObjectBase)this);
			IntPtr exception = default(IntPtr);
			void** args = stackalloc void*[1];
			*args = (void*)IL2CPP.Il2CppObjectBaseToPtr((Il2CppObjectBase?)result);
			IntPtr returnValue = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, IL2CPP.Il2CppObjectBaseToPtrNotNull((Il2CppObjectBase)this), (void**)args, ref exception);
			Il2CppException.RaiseExceptionIfNecessary(exception);
		}

		/// <summary>
		/// Wraps an existing native delegate object without creating a new one.
		/// </summary>
		public OnUpdatePostfixBurstDelegate(IntPtr pointer)
			: base(pointer)
		{
		}

		/// <summary>
		/// Converts a managed Action&lt;IntPtr, IntPtr&gt; into this native delegate type through
		/// DelegateSupport.
		/// </summary>
		public static implicit operator OnUpdatePostfixBurstDelegate(Action<IntPtr, IntPtr> action)
		{
			return DelegateSupport.ConvertDelegate<OnUpdatePostfixBurstDelegate>((Delegate)action);
		}

		/// <summary>
		/// Combines through the native Delegate.Combine and casts the result back to this wrapper
		/// type.
		/// </summary>
		public static OnUpdatePostfixBurstDelegate operator +(OnUpdatePostfixBurstDelegate left, OnUpdatePostfixBurstDelegate right)
		{
			return ((Il2CppObjectBase)Il2CppSystem.Delegate.Combine((Il2CppSystem.Delegate?)left, (Il2CppSystem.Delegate?)right)).Cast<OnUpdatePostfixBurstDelegate>();
		}

		/// <summary>
		/// Removes through the native Delegate.Remove; a null result, left when every target is
		/// removed, is returned without a cast.
		/// </summary>
		public static OnUpdatePostfixBurstDelegate operator -(OnUpdatePostfixBurstDelegate left, OnUpdatePostfixBurstDelegate right)
		{
			Il2CppSystem.Delegate obj = Il2CppSystem.Delegate.Remove((Il2CppSystem.Delegate?)left, (Il2CppSystem.Delegate?)right);
			if (obj != null)
			{
				obj = ((Il2CppObjectBase)obj).Cast<OnUpdatePostfixBurstDelegate>();
			}
			return (OnUpdatePostfixBurstDelegate)obj;
		}
	}

	/// <summary>
	/// OnUpdate counterpart of OnCreateBurstDirectCall, with its own static fields and tokens under
	/// its own nested type name.
	/// </summary>
	[ObfuscatedName("Midalio.AimIKSystem+__codegen__OnUpdate_00000648$BurstDirectCall")]
	public abstract class OnUpdateBurstDirectCall : Il2CppSystem.Object
	{
		private static readonly IntPtr NativeFieldInfoPtr_Pointer;
		private static readonly IntPtr NativeFieldInfoPtr_DeferredCompilation;
		private static readonly IntPtr NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;
		private static readonly IntPtr NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;
		private static readonly IntPtr NativeMethodInfoPtr_Constructor_Public_Static_Void_0;
		private static readonly IntPtr NativeMethodInfoPtr_Initialize_Public_Static_Void_0;
		private static readonly IntPtr NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;

		/// <summary>
		/// Class-initialised right after the lookup, so the native static initialisation has run
		/// before Pointer or DeferredCompilation is read.
		/// </summary>
		static OnUpdateBurstDirectCall()
		{
			Il2CppClassPointerStore<OnUpdateBurstDirectCall>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<AimIKSystem>.NativeClassPtr, "__codegen__OnUpdate_00000648$BurstDirectCall");
			IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<OnUpdateBurstDirectCall>.NativeClassPtr);
			NativeFieldInfoPtr_Pointer = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<OnUpdateBurstDirectCall>.NativeClassPtr, "Pointer");
			NativeFieldInfoPtr_DeferredCompilation = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<OnUpdateBurstDirectCall>.NativeClassPtr, "DeferredCompilation");
			NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnUpdateBurstDirectCall>.NativeClassPtr, 100665150);
			NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnUpdateBurstDirectCall>.NativeClassPtr, 100665151);
			NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnUpdateBurstDirectCall>.NativeClassPtr, 100665152);
			NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnUpdateBurstDirectCall>.NativeClassPtr, 100665153);
			NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<OnUpdateBurstDirectCall>.NativeClassPtr, 100665155);
		}

		/// <summary>
		/// A fresh native read on every access; no value is cached on the managed side.
		/// </summary>
		public unsafe static IntPtr Pointer
		{
			get
			{
				IntPtr value = default(IntPtr);
				IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, &value);
				return value;
			}
		}

		/// <summary>
		/// Reads DeferredCompilation the same way as Pointer, through the static field descriptor.
		/// </summary>
		public unsafe static IntPtr DeferredCompilation
		{
			get
			{
				IntPtr value = default(IntPtr);
				IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, &value);
				return value;
			}
		}

		/// <summary>
		/// Static native call with no arguments; the boxed IntPtr result is unboxed and returned.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2140597, XrefRangeEnd = 2140619, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public static unsafe IntPtr GetFunctionPointer()
		{
			IntPtr exception = default(IntPtr);
			IntPtr result = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, IntPtr.Zero, (void**)null, ref exception);
			Il2CppException.RaiseExceptionIfNecessary(exception);
			return *(IntPtr*)(void*)IL2CPP.il2cpp_object_unbox(result);
		}

		/// <summary>
		/// Runs the native static Constructor method and rethrows any native exception.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2140619, XrefRangeEnd = 2140629, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe static void Constructor()
		{
			IntPtr exc = default(IntPtr);
			IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, IntPtr.Zero, (void**)null, ref exc);
			Il2CppException.RaiseExceptionIfNecessary(exc);
		}

		/// <summary>
		/// Runs the native static Initialize method and rethrows any native exception it reports.
		/// </summary>
		[CallerCount(7)]
		[CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
		public unsafe static void Initialize()
		{
			IntPtr exc = default(IntPtr);
			IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, IntPtr.Zero, (void**)null, ref exc);
			Il2CppException.RaiseExceptionIfNecessary(exc);
		}

		/// <summary>
		/// Wraps an existing native object pointer; the class is abstract, so this constructor
		/// serves derived types only.
		/// </summary>
		public OnUpdateBurstDirectCall(IntPtr pointer)
			: base(pointer)
		{
		}
	}
}
