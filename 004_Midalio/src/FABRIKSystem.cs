/*
 * Mirrors a native ECS system struct and its nested job, chain-data, handle and Burst call types,
 * so managed code can reach them through the IL2CPP runtime. Each type's static constructor first
 * stores its native class pointer in Il2CppClassPointerStore, and most then run the native class
 * initializer. After that, each caches the field and method info pointers it needs, looked up by
 * name or by metadata token. Nested types resolve through their parent's stored class pointer, so
 * the parent's entry has to be set before a nested type can find itself. Explicit field offsets
 * repeat the native byte layout, and the wrapper methods call native code with
 * il2cpp_runtime_invoke, turning any native exception into a managed throw before reading a
 * result.
 */
using System.Runtime.InteropServices;
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime;
using Unity.Entities;
using Unity.Collections;
using Unity.Mathematics;
using Unity.Transforms;

namespace Midalio
{

/// <summary>
/// Value-type mirror of the native system. With LayoutKind.Explicit, each field sits at the byte
/// offset the native struct uses, so the managed bytes line up with the native ones. The type
/// handle block fills bytes 0 to 255, and the two queries follow at 256 and 272.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct FABRIKSystem
{
	/// <summary>
	/// Order matters here: the class pointer must be stored and the class initialized before any
	/// field or method lookup, because every later call takes classPtr. Every nested type's
	/// constructor also reads the pointer stored on the first line.
	/// </summary>
	static FABRIKSystem()
	{
		// The assembly, namespace and type name must match the native metadata exactly, since this
		// is the only place the root class is resolved and all nested lookups start from it.
		Il2CppClassPointerStore<FABRIKSystem>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "FABRIKSystem");
		var classPtr = Il2CppClassPointerStore<FABRIKSystem>.NativeClassPtr;
		// Runs the native static initializer before fields are looked up, so native statics are in
		// place by the time anything is read through these handles.
		IL2CPP.il2cpp_runtime_class_init(classPtr);
		// Field handles are found by the exact native field name, including the numbered query
		// names. A renamed native field therefore needs the string here changed as well.
		NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(classPtr, "__TypeHandle");
		NativeFieldInfoPtr___query_1275999633_0 = IL2CPP.GetIl2CppField(classPtr, "__query_1275999633_0");
		NativeFieldInfoPtr___query_1275999633_1 = IL2CPP.GetIl2CppField(classPtr, "__query_1275999633_1");
		// Methods are found by metadata token rather than by name, so each value must match the
		// loaded assembly's metadata. The tokens rise in order through this file, one per bound
		// method, across the system and all nested types.
		NativeMethodInfoPtr_OnCreate_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665156);
		NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665157);
		NativeMethodInfoPtr___ScheduleViaJobChunkExtension_0_Private_JobHandle_FABRIKJob_EntityQuery_JobHandle_byref_SystemState_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665158);
		NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665159);
		NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665160);
		NativeMethodInfoPtr___codegen__OnCreate_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665161);
		NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665162);
		NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665163);
		NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665164);
		NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665165);
	}

	/// <summary>
	/// Occupies bytes 0 to 255. The nested TypeHandle puts its job query-and-handle data at 160,
	/// whose query ends at byte 96 of that struct, and 160 + 96 = 256, where the first query
	/// begins.
	/// </summary>
	[FieldOffset(0)]
	public FABRIKSystem.TypeHandle __TypeHandle;

	/// <summary>
	/// The two queries are 16 bytes apart (256 to 272), so each EntityQuery mirror takes 16 bytes
	/// in this layout.
	/// </summary>
	[FieldOffset(256)]
	public Unity.Entities.EntityQuery __query_1275999633_0;

	[FieldOffset(272)]
	public Unity.Entities.EntityQuery __query_1275999633_1;

	/// <summary>
	/// Readonly statics like this can only be assigned in the static constructor, so each handle is
	/// fixed once the type is first touched and shared by every instance.
	/// </summary>
	private static readonly nint NativeFieldInfoPtr___TypeHandle;

	private static readonly nint NativeFieldInfoPtr___query_1275999633_0;

	private static readonly nint NativeFieldInfoPtr___query_1275999633_1;

	/// <summary>
	/// Handles for the system's create and update entry points. The byref SystemState in each name
	/// matches a native method that takes the system state by reference.
	/// </summary>
	private static readonly nint NativeMethodInfoPtr_OnCreate_Public_Virtual_Final_New_Void_byref_SystemState_0;

	private static readonly nint NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0;

	/// <summary>
	/// Handle for a private helper whose signature takes the job, a query, an input JobHandle, the
	/// system state by reference and a Boolean, and returns a JobHandle.
	/// </summary>
	private static readonly nint NativeMethodInfoPtr___ScheduleViaJobChunkExtension_0_Private_JobHandle_FABRIKJob_EntityQuery_JobHandle_byref_SystemState_Boolean_0;

	private static readonly nint NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;

	private static readonly nint NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0;

	/// <summary>
	/// Static entry points that take two IntPtr values. The Burst delegate and direct-call classes
	/// below use the same two-IntPtr shape, matching the Action&lt;nint, nint&gt; they convert
	/// from.
	/// </summary>
	private static readonly nint NativeMethodInfoPtr___codegen__OnCreate_Internal_Static_Void_IntPtr_IntPtr_0;

	private static readonly nint NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0;

	private static readonly nint NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0;

	private static readonly nint NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_0;

	private static readonly nint NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0;

	/// <summary>
	/// Per-chain working set: four native arrays at 16-byte steps (0, 16, 32, 48), so the struct
	/// runs to byte 64. Two arrays hold float3 values, one holds floats and one holds ints.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct FABRIKData
	{
		/// <summary>
		/// Resolved as a nested type of the system class, so FABRIKSystem's class pointer must
		/// already be stored when this runs.
		/// </summary>
		static FABRIKData()
		{
			Il2CppClassPointerStore<FABRIKSystem.FABRIKData>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<FABRIKSystem>.NativeClassPtr, "FABRIKData");
			var classPtr = Il2CppClassPointerStore<FABRIKSystem.FABRIKData>.NativeClassPtr;
			IL2CPP.il2cpp_runtime_class_init(classPtr);
			NativeFieldInfoPtr_chainWorldPositions = IL2CPP.GetIl2CppField(classPtr, "chainWorldPositions");
			NativeFieldInfoPtr_chainInitialDirections = IL2CPP.GetIl2CppField(classPtr, "chainInitialDirections");
			NativeFieldInfoPtr_chainLengths = IL2CPP.GetIl2CppField(classPtr, "chainLengths");
			NativeFieldInfoPtr_chainBoneIndices = IL2CPP.GetIl2CppField(classPtr, "chainBoneIndices");
		}

		/// <summary>
		/// Each NativeArray mirror here takes 16 bytes, the step between consecutive fields.
		/// </summary>
		[FieldOffset(0)]
		public Unity.Collections.NativeArray<float3> chainWorldPositions;

		[FieldOffset(16)]
		public Unity.Collections.NativeArray<float3> chainInitialDirections;

		[FieldOffset(32)]
		public Unity.Collections.NativeArray<float> chainLengths;

		[FieldOffset(48)]
		public Unity.Collections.NativeArray<int> chainBoneIndices;

		/// <summary>
		/// Field handles named after the four arrays, used to reach the matching fields of a native
		/// FABRIKData by name.
		/// </summary>
		private static readonly nint NativeFieldInfoPtr_chainWorldPositions;

		private static readonly nint NativeFieldInfoPtr_chainInitialDirections;

		private static readonly nint NativeFieldInfoPtr_chainLengths;

		private static readonly nint NativeFieldInfoPtr_chainBoneIndices;
	}

	/// <summary>
	/// Job struct mirror holding four component lookups 40 bytes apart (0, 40, 80, 120), then
	/// runtime data at 160 and the job's handle block at 208. Its method handles cover the job's
	/// own steps and the Run, Schedule and ScheduleParallel family.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public unsafe struct FABRIKJob
	{
		/// <summary>
		/// Resolved from FABRIKSystem's stored class pointer. InternalCompilerQueryAndHandleData
		/// and InternalCompiler both resolve from this type's stored pointer, so this must run
		/// before theirs.
		/// </summary>
		static FABRIKJob()
		{
			Il2CppClassPointerStore<FABRIKSystem.FABRIKJob>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<FABRIKSystem>.NativeClassPtr, "FABRIKJob");
			var classPtr = Il2CppClassPointerStore<FABRIKSystem.FABRIKJob>.NativeClassPtr;
			IL2CPP.il2cpp_runtime_class_init(classPtr);
			NativeFieldInfoPtr_rigDefLookup = IL2CPP.GetIl2CppField(classPtr, "rigDefLookup");
			NativeFieldInfoPtr_localTransformLookup = IL2CPP.GetIl2CppField(classPtr, "localTransformLookup");
			NativeFieldInfoPtr_parentLookup = IL2CPP.GetIl2CppField(classPtr, "parentLookup");
			NativeFieldInfoPtr_animatorEntityRefLookup = IL2CPP.GetIl2CppField(classPtr, "animatorEntityRefLookup");
			NativeFieldInfoPtr_runtimeData = IL2CPP.GetIl2CppField(classPtr, "runtimeData");
			NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(classPtr, "__TypeHandle");
			// Job-specific method handles. Their signatures pass FABRIKData by value to each step,
			// and Solve returns a Boolean from the data, an Int32, a Single and a float3.
			NativeMethodInfoPtr_Execute_Private_Void_FABRIKComponent_byref_AnimatorEntityRefComponent_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665166);
			NativeMethodInfoPtr_PrepareIKData_Private_FABRIKData_FABRIKComponent_RigDefinitionComponent_AnimatorEntityRefComponent_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665167);
			NativeMethodInfoPtr_IKChainToWorld_Private_Void_FABRIKData_AnimationStream_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665168);
			NativeMethodInfoPtr_IKDataToBonePoses_Private_Void_FABRIKData_AnimationStream_Single_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665169);
			NativeMethodInfoPtr_ForwardPass_Private_Void_FABRIKData_float3_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665170);
			NativeMethodInfoPtr_BackwardPass_Private_Void_FABRIKData_float3_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665171);
			NativeMethodInfoPtr_ValidateIKData_Private_Void_FABRIKData_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665172);
			NativeMethodInfoPtr_Solve_Private_Boolean_FABRIKData_Int32_Single_float3_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665173);
			// Chunk-level execute entry that takes an ArchetypeChunk and a v128 by reference. The
			// explicit IJobChunk implementation with the same parameters is bound last in this
			// list.
			NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665174);
			NativeMethodInfoPtr___ThrowCodeGenException_Private_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665175);
			// Run, Schedule and ScheduleParallel each come in a by-value and a ByRef form, with
			// and without an explicit EntityQuery. ScheduleParallel also has an overload that
			// takes a NativeArray.
			NativeMethodInfoPtr_Run_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665176);
			NativeMethodInfoPtr_RunByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665177);
			NativeMethodInfoPtr_Run_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665178);
			NativeMethodInfoPtr_RunByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665179);
			NativeMethodInfoPtr_Schedule_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665180);
			NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665181);
			NativeMethodInfoPtr_Schedule_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665182);
			NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665183);
			NativeMethodInfoPtr_Schedule_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665184);
			NativeMethodInfoPtr_ScheduleByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665185);
			NativeMethodInfoPtr_Schedule_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665186);
			NativeMethodInfoPtr_ScheduleByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665187);
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665188);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665189);
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665190);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665191);
			NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665192);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665193);
			NativeMethodInfoPtr_ScheduleParallel_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665194);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665195);
			NativeMethodInfoPtr_ScheduleParallel_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665196);
			NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665197);
			NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665198);
		}

		/// <summary>
		/// Lookups sit at 40-byte steps. The system-level TypeHandle holds lookups of the same four
		/// component types at the same offsets, 0 to 120.
		/// </summary>
		[FieldOffset(0)]
		public Unity.Entities.ComponentLookup<Midalio.RigDefinitionComponent> rigDefLookup;

		[FieldOffset(40)]
		public Unity.Entities.ComponentLookup<Unity.Transforms.LocalTransform> localTransformLookup;

		[FieldOffset(80)]
		public Unity.Entities.ComponentLookup<Unity.Transforms.Parent> parentLookup;

		[FieldOffset(120)]
		public Unity.Entities.ComponentLookup<Midalio.AnimatorEntityRefComponent> animatorEntityRefLookup;

		/// <summary>
		/// Spans bytes 160 to 207, so the RuntimeAnimationData mirror must be 48 bytes wide for
		/// __TypeHandle to land at 208.
		/// </summary>
		[FieldOffset(160)]
		public Midalio.RuntimeAnimationData runtimeData;

		/// <summary>
		/// Handle block for the job's chunk iteration. It starts with the two ComponentTypeHandles
		/// laid out in the inner TypeHandle.
		/// </summary>
		[FieldOffset(208)]
		public FABRIKSystem.FABRIKJob.InternalCompilerQueryAndHandleData.TypeHandle __TypeHandle;

		/// <summary>
		/// Field handles matching the six instance fields above, one each, resolved by native field
		/// name.
		/// </summary>
		private static readonly nint NativeFieldInfoPtr_rigDefLookup;

		private static readonly nint NativeFieldInfoPtr_localTransformLookup;

		private static readonly nint NativeFieldInfoPtr_parentLookup;

		private static readonly nint NativeFieldInfoPtr_animatorEntityRefLookup;

		private static readonly nint NativeFieldInfoPtr_runtimeData;

		private static readonly nint NativeFieldInfoPtr___TypeHandle;

		/// <summary>
		/// Handles for the job's private steps. None of them is called from a managed body in this
		/// struct.
		/// </summary>
		private static readonly nint NativeMethodInfoPtr_Execute_Private_Void_FABRIKComponent_byref_AnimatorEntityRefComponent_0;

		private static readonly nint NativeMethodInfoPtr_PrepareIKData_Private_FABRIKData_FABRIKComponent_RigDefinitionComponent_AnimatorEntityRefComponent_0;

		private static readonly nint NativeMethodInfoPtr_IKChainToWorld_Private_Void_FABRIKData_AnimationStream_0;

		private static readonly nint NativeMethodInfoPtr_IKDataToBonePoses_Private_Void_FABRIKData_AnimationStream_Single_0;

		private static readonly nint NativeMethodInfoPtr_ForwardPass_Private_Void_FABRIKData_float3_0;

		private static readonly nint NativeMethodInfoPtr_BackwardPass_Private_Void_FABRIKData_float3_0;

		private static readonly nint NativeMethodInfoPtr_ValidateIKData_Private_Void_FABRIKData_0;

		private static readonly nint NativeMethodInfoPtr_Solve_Private_Boolean_FABRIKData_Int32_Single_float3_0;

		private static readonly nint NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;

		private static readonly nint NativeMethodInfoPtr___ThrowCodeGenException_Private_JobHandle_0;

		private static readonly nint NativeMethodInfoPtr_Run_Public_Void_0;

		private static readonly nint NativeMethodInfoPtr_RunByRef_Public_Void_0;

		private static readonly nint NativeMethodInfoPtr_Run_Public_Void_EntityQuery_0;

		private static readonly nint NativeMethodInfoPtr_RunByRef_Public_Void_EntityQuery_0;

		private static readonly nint NativeMethodInfoPtr_Schedule_Public_JobHandle_JobHandle_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_JobHandle_0;

		private static readonly nint NativeMethodInfoPtr_Schedule_Public_JobHandle_EntityQuery_JobHandle_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_EntityQuery_JobHandle_0;

		private static readonly nint NativeMethodInfoPtr_Schedule_Public_Void_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleByRef_Public_Void_0;

		private static readonly nint NativeMethodInfoPtr_Schedule_Public_Void_EntityQuery_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleByRef_Public_Void_EntityQuery_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_JobHandle_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_JobHandle_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleParallel_Public_Void_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleParallel_Public_Void_EntityQuery_0;

		private static readonly nint NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_EntityQuery_0;

		/// <summary>
		/// Handle for the explicit interface implementation of IJobChunk.Execute, kept separate
		/// from the public Execute overload with the same parameters.
		/// </summary>
		private static readonly nint NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;

		/// <summary>
		/// Holds the job's type handles and default query. Inside the system-level TypeHandle it
		/// sits at offset 160, and its DefaultQuery at 80 ends at byte 96 of this struct, which
		/// closes that block at 256.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct InternalCompilerQueryAndHandleData
		{
			/// <summary>
			/// Resolves through FABRIKJob's stored class pointer, then binds two fields and the
			/// query and scheduling helpers by token.
			/// </summary>
			static InternalCompilerQueryAndHandleData()
			{
				Il2CppClassPointerStore<FABRIKSystem.FABRIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<FABRIKSystem.FABRIKJob>.NativeClassPtr, "InternalCompilerQueryAndHandleData");
				var classPtr = Il2CppClassPointerStore<FABRIKSystem.FABRIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr;
				IL2CPP.il2cpp_runtime_class_init(classPtr);
				NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(classPtr, "__TypeHandle");
				NativeFieldInfoPtr_DefaultQuery = IL2CPP.GetIl2CppField(classPtr, "DefaultQuery");
				NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665199);
				NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665200);
				NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665201);
				NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665202);
				NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665203);
				NativeMethodInfoPtr_Run_Public_Void_byref_FABRIKJob_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665204);
				NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_FABRIKJob_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665205);
				NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_FABRIKJob_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665206);
				NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_FABRIKJob_EntityQuery_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665207);
				NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_FABRIKJob_EntityQuery_JobHandle_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665208);
				NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_FABRIKJob_EntityManager_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665209);
			}

			/// <summary>
			/// Returns the native count of required component types by calling a parameterless
			/// static method and unboxing its Int32 result.
			/// </summary>
			[Il2CppInterop.Common.Attributes.CallerCountAttribute(0)]
			public static int GetRequiredComponentTypeCount()
			{
				// Receives the native exception pointer if the call throws; it stays zero on
				// success.
				nint intPtr = default;
				// Passed as the argument array and left null, because the native method takes no
				// parameters.
				nint* native_exception = default;
				// An instance pointer of 0 makes this a static call. The result comes back as a
				// pointer to a boxed native object.
				nint intPtr2 = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0, 0, (void**)native_exception, ref intPtr);
				// Throws a managed exception if the native call set intPtr, so the unbox below
				// only runs after a successful call.
				Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(intPtr);
				// il2cpp_object_unbox yields a pointer to the raw value inside the box. Reading it
				// as int matches the Int32 return in the handle's name.
				return *(int*)Il2CppInterop.Runtime.IL2CPP.il2cpp_object_unbox(intPtr2);
			}

			/// <summary>
			/// Bytes 0 to 79: two ComponentTypeHandles at 0 and 40, each 40 bytes wide.
			/// </summary>
			[FieldOffset(0)]
			public FABRIKSystem.FABRIKJob.InternalCompilerQueryAndHandleData.TypeHandle __TypeHandle;

			/// <summary>
			/// The query follows the two type handles directly at offset 80.
			/// </summary>
			[FieldOffset(80)]
			public Unity.Entities.EntityQuery DefaultQuery;

			private static readonly nint NativeFieldInfoPtr___TypeHandle;

			private static readonly nint NativeFieldInfoPtr_DefaultQuery;

			/// <summary>
			/// Handles for query assignment, required-component checks, Init, Run and Schedule with
			/// the job passed by reference, the base entity index update and entity manager
			/// assignment.
			/// </summary>
			private static readonly nint NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;

			private static readonly nint NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0;

			private static readonly nint NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0;

			private static readonly nint NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0;

			private static readonly nint NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0;

			private static readonly nint NativeMethodInfoPtr_Run_Public_Void_byref_FABRIKJob_EntityQuery_0;

			private static readonly nint NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_FABRIKJob_EntityQuery_JobHandle_0;

			private static readonly nint NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_FABRIKJob_EntityQuery_JobHandle_0;

			private static readonly nint NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_FABRIKJob_EntityQuery_byref_SystemState_0;

			private static readonly nint NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_FABRIKJob_EntityQuery_JobHandle_byref_SystemState_0;

			private static readonly nint NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_FABRIKJob_EntityManager_0;

			/// <summary>
			/// Two ComponentTypeHandle mirrors 40 bytes apart, one for FABRIKComponent and one for
			/// AnimatorEntityRefComponent.
			/// </summary>
			[StructLayout(LayoutKind.Explicit)]
			public unsafe struct TypeHandle
			{
				/// <summary>
				/// The deepest nesting in this file. It resolves through
				/// InternalCompilerQueryAndHandleData's stored pointer, which itself depends on
				/// FABRIKJob's, so both must already be set.
				/// </summary>
				static TypeHandle()
				{
					Il2CppClassPointerStore<FABRIKSystem.FABRIKJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<FABRIKSystem.FABRIKJob.InternalCompilerQueryAndHandleData>.NativeClassPtr, "TypeHandle");
					var classPtr = Il2CppClassPointerStore<FABRIKSystem.FABRIKJob.InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr;
					IL2CPP.il2cpp_runtime_class_init(classPtr);
					NativeFieldInfoPtr___Midalio_FABRIKComponent_RW_ComponentTypeHandle = IL2CPP.GetIl2CppField(classPtr, "__Midalio_FABRIKComponent_RW_ComponentTypeHandle");
					NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle = IL2CPP.GetIl2CppField(classPtr, "__Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle");
					NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665210);
					NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665211);
				}

				[FieldOffset(0)]
				public Unity.Entities.ComponentTypeHandle<Midalio.FABRIKComponent> __Midalio_FABRIKComponent_RW_ComponentTypeHandle;

				[FieldOffset(40)]
				public Unity.Entities.ComponentTypeHandle<Midalio.AnimatorEntityRefComponent> __Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle;

				private static readonly nint NativeFieldInfoPtr___Midalio_FABRIKComponent_RW_ComponentTypeHandle;

				private static readonly nint NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle;

				/// <summary>
				/// Handles for the assign and update methods, both of which take SystemState by
				/// reference.
				/// </summary>
				private static readonly nint NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;

				private static readonly nint NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0;
			}
		}

		/// <summary>
		/// Has no fields and carries one handle, a static check taking an Int32. It is resolved
		/// from FABRIKJob's stored class pointer.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct InternalCompiler
		{
			static InternalCompiler()
			{
				Il2CppClassPointerStore<FABRIKSystem.FABRIKJob.InternalCompiler>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<FABRIKSystem.FABRIKJob>.NativeClassPtr, "InternalCompiler");
				var classPtr = Il2CppClassPointerStore<FABRIKSystem.FABRIKJob.InternalCompiler>.NativeClassPtr;
				IL2CPP.il2cpp_runtime_class_init(classPtr);
				NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665212);
			}

			private static readonly nint NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0;
		}
	}

	/// <summary>
	/// System-level handle block: four lookups at 0 to 120, then the job's query-and-handle data at
	/// 160. Together they fill the 256 bytes before the system's first query.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct TypeHandle
	{
		static TypeHandle()
		{
			Il2CppClassPointerStore<FABRIKSystem.TypeHandle>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<FABRIKSystem>.NativeClassPtr, "TypeHandle");
			var classPtr = Il2CppClassPointerStore<FABRIKSystem.TypeHandle>.NativeClassPtr;
			IL2CPP.il2cpp_runtime_class_init(classPtr);
			NativeFieldInfoPtr___Midalio_RigDefinitionComponent_RO_ComponentLookup = IL2CPP.GetIl2CppField(classPtr, "__Midalio_RigDefinitionComponent_RO_ComponentLookup");
			NativeFieldInfoPtr___Unity_Transforms_LocalTransform_RO_ComponentLookup = IL2CPP.GetIl2CppField(classPtr, "__Unity_Transforms_LocalTransform_RO_ComponentLookup");
			NativeFieldInfoPtr___Unity_Transforms_Parent_RO_ComponentLookup = IL2CPP.GetIl2CppField(classPtr, "__Unity_Transforms_Parent_RO_ComponentLookup");
			NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentLookup = IL2CPP.GetIl2CppField(classPtr, "__Midalio_AnimatorEntityRefComponent_RO_ComponentLookup");
			NativeFieldInfoPtr___Midalio_FABRIKSystem_FABRIKJob_WithDefaultQuery_JobEntityTypeHandle = IL2CPP.GetIl2CppField(classPtr, "__Midalio_FABRIKSystem_FABRIKJob_WithDefaultQuery_JobEntityTypeHandle");
			NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665213);
		}

		/// <summary>
		/// Same component type and offset as the job's rigDefLookup. The next three lookups
		/// likewise match the job's fields at 40, 80 and 120.
		/// </summary>
		[FieldOffset(0)]
		public Unity.Entities.ComponentLookup<Midalio.RigDefinitionComponent> __Midalio_RigDefinitionComponent_RO_ComponentLookup;

		[FieldOffset(40)]
		public Unity.Entities.ComponentLookup<Unity.Transforms.LocalTransform> __Unity_Transforms_LocalTransform_RO_ComponentLookup;

		[FieldOffset(80)]
		public Unity.Entities.ComponentLookup<Unity.Transforms.Parent> __Unity_Transforms_Parent_RO_ComponentLookup;

		[FieldOffset(120)]
		public Unity.Entities.ComponentLookup<Midalio.AnimatorEntityRefComponent> __Midalio_AnimatorEntityRefComponent_RO_ComponentLookup;

		/// <summary>
		/// Embedded by value, so all of its bytes, up to the query ending at 96, count toward this
		/// block's 256.
		/// </summary>
		[FieldOffset(160)]
		public FABRIKSystem.FABRIKJob.InternalCompilerQueryAndHandleData __Midalio_FABRIKSystem_FABRIKJob_WithDefaultQuery_JobEntityTypeHandle;

		private static readonly nint NativeFieldInfoPtr___Midalio_RigDefinitionComponent_RO_ComponentLookup;

		private static readonly nint NativeFieldInfoPtr___Unity_Transforms_LocalTransform_RO_ComponentLookup;

		private static readonly nint NativeFieldInfoPtr___Unity_Transforms_Parent_RO_ComponentLookup;

		private static readonly nint NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentLookup;

		private static readonly nint NativeFieldInfoPtr___Midalio_FABRIKSystem_FABRIKJob_WithDefaultQuery_JobEntityTypeHandle;

		/// <summary>
		/// The single method handle on this type, for the assign method that takes SystemState by
		/// reference.
		/// </summary>
		private static readonly nint NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;
	}

	/// <summary>
	/// Managed wrapper for a native delegate type taking two IntPtr values. The attribute carries
	/// the native nested type name, the same string the static constructor looks up.
	/// </summary>
	[ObfuscatedName("Midalio.FABRIKSystem+__codegen__OnCreate_00000678$PostfixBurstDelegate")]
	public sealed class OnCreatePostfixBurstDelegate : Il2CppSystem.MulticastDelegate
	{
		/// <summary>
		/// Forwards to the native EndInvoke on this delegate instance, passing the async result as
		/// the only argument.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
		public unsafe void EndInvoke(Il2CppSystem.IAsyncResult result)
		{
			// The result is discarded. The call only checks that this wrapper points at a native
			// object before any argument is built.
			Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
			nint intPtr = default;
			// One-slot argument array on the stack. Il2CppObjectBaseToPtr accepts null, so a null
			// result is passed as 0.
			nint* intPtr2 = stackalloc nint[1];
			*intPtr2 = Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtr(result);
			// The native EndInvoke returns void, so intPtr3 carries no value and is not read.
			nint intPtr3 = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)intPtr2, ref intPtr);
			// A native exception raised by EndInvoke becomes a managed throw here.
			Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}

		/// <summary>
		/// Wraps an existing native delegate object by its pointer; this constructor creates no
		/// native object.
		/// </summary>
		public OnCreatePostfixBurstDelegate(nint pointer) : base(pointer)
		{
		}

		/// <summary>
		/// Converts a managed two-argument Action into a native delegate of this type through
		/// DelegateSupport, so a lambda can be assigned where this type is expected.
		/// </summary>
		public static implicit operator FABRIKSystem.OnCreatePostfixBurstDelegate(System.Action<nint, nint> d) => Il2CppInterop.Runtime.DelegateSupport.ConvertDelegate<FABRIKSystem.OnCreatePostfixBurstDelegate>((System.Delegate)(object)d);

		/// <summary>
		/// Goes through the native Delegate.Combine and casts the result back. With two single
		/// delegates, invoking the result calls a and then b.
		/// </summary>
		public static FABRIKSystem.OnCreatePostfixBurstDelegate operator +(FABRIKSystem.OnCreatePostfixBurstDelegate a, FABRIKSystem.OnCreatePostfixBurstDelegate b) => Il2CppSystem.Delegate.Combine((Il2CppSystem.Delegate)a, (Il2CppSystem.Delegate)b).Cast<FABRIKSystem.OnCreatePostfixBurstDelegate>();

		/// <summary>
		/// Remove yields null when b takes out the last entry, as in a minus a. The null check
		/// returns null instead of calling Cast on a missing object.
		/// </summary>
		public static FABRIKSystem.OnCreatePostfixBurstDelegate operator -(FABRIKSystem.OnCreatePostfixBurstDelegate a, FABRIKSystem.OnCreatePostfixBurstDelegate b) { var obj = Il2CppSystem.Delegate.Remove((Il2CppSystem.Delegate)a, (Il2CppSystem.Delegate)b); return ((object)obj) == null ? null : obj.Cast<FABRIKSystem.OnCreatePostfixBurstDelegate>(); }

		/// <summary>
		/// This constructor does not call il2cpp_runtime_class_init. It only resolves the class and
		/// its four method handles.
		/// </summary>
		static OnCreatePostfixBurstDelegate()
		{
			Il2CppClassPointerStore<FABRIKSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<FABRIKSystem>.NativeClassPtr, "__codegen__OnCreate_00000678$PostfixBurstDelegate");
			var classPtr = Il2CppClassPointerStore<FABRIKSystem.OnCreatePostfixBurstDelegate>.NativeClassPtr;
			// Handles for the delegate's constructor and its Invoke, BeginInvoke and EndInvoke
			// methods, taken from consecutive tokens.
			NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665214);
			NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665215);
			NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665216);
			NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665217);
		}

		private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;

		private static readonly nint NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;

		private static readonly nint NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;

		private static readonly nint NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;
	}

	/// <summary>
	/// Abstract wrapper with only static members. It reads the native statics Pointer and
	/// DeferredCompilation through field handles, and invokes the parameterless native statics
	/// GetFunctionPointer, Constructor and Initialize.
	/// </summary>
	[ObfuscatedName("Midalio.FABRIKSystem+__codegen__OnCreate_00000678$BurstDirectCall")]
	public abstract class OnCreateBurstDirectCall : Il2CppSystem.Object
	{
		/// <summary>
		/// Returns the native function pointer as nint by invoking the static getter and unboxing
		/// its IntPtr result.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2140956, XrefRangeEnd = 2140978, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
		public static unsafe nint GetFunctionPointer()
		{
			nint intPtr = default;
			nint* intPtr2 = null;
			// No instance and no arguments, so both the instance and the argument pointer are
			// null.
			nint intPtr3 = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, 0, (void**)intPtr2, ref intPtr);
			Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(intPtr);
			// The boxed IntPtr is read as nint, which is the same size, so no conversion takes
			// place.
			return *(nint*)Il2CppInterop.Runtime.IL2CPP.il2cpp_object_unbox(intPtr3);
		}
		
		/// <summary>
		/// Runs the native static Constructor method. Nothing is returned, and a native failure is
		/// rethrown as a managed exception.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2140978, XrefRangeEnd = 2140988, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
		public static unsafe void Constructor()
		{
			nint intPtr = default;
			nint* intPtr2 = null;
			nint intPtr3 = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, 0, (void**)intPtr2, ref intPtr);
			Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}
		
		/// <summary>
		/// Runs the native static Initialize method using the same null-instance, null-argument
		/// call pattern.
		/// </summary>
		[CallerCount(7)]
		[CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
		public static unsafe void Initialize()
		{
			nint intPtr = default;
			nint* intPtr2 = null;
			nint intPtr3 = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, 0, (void**)intPtr2, ref intPtr);
			Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}
		
		/// <summary>
		/// Pointer constructor for wrapping an existing native object. Because the class is
		/// abstract, it is only reached through derived types.
		/// </summary>
		public OnCreateBurstDirectCall(nint pointer) : base(pointer)
		{
		}

		/// <summary>
		/// Reads the native static field named Pointer on each access; the managed side caches no
		/// copy.
		/// </summary>
		public static unsafe nint Pointer
		{
			get
			{
				nint intptr;
				// il2cpp_field_static_get_value copies the field's bytes into the local. A
				// pointer-sized nint holds a pointer-sized native field exactly.
				Il2CppInterop.Runtime.IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, &intptr);
				return intptr;
			}
		}

		/// <summary>
		/// Read the same way as Pointer, as a pointer-sized value taken fresh from the native
		/// static on each access.
		/// </summary>
		public static unsafe nint DeferredCompilation
		{
			get
			{
				nint intptr;
				Il2CppInterop.Runtime.IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, &intptr);
				return intptr;
			}
		}

		/// <summary>
		/// Looks up the nested direct-call class under FABRIKSystem by name, and this name string
		/// must match the native nested type exactly.
		/// </summary>
		static OnCreateBurstDirectCall()
		{
			Il2CppClassPointerStore<FABRIKSystem.OnCreateBurstDirectCall>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<FABRIKSystem>.NativeClassPtr, "__codegen__OnCreate_00000678$BurstDirectCall");
			var classPtr = Il2CppClassPointerStore<FABRIKSystem.OnCreateBurstDirectCall>.NativeClassPtr;
			IL2CPP.il2cpp_runtime_class_init(classPtr);
			// Field handles behind the Pointer and DeferredCompilation properties. Those getters
			// pass them to il2cpp_field_static_get_value.
			NativeFieldInfoPtr_Pointer = IL2CPP.GetIl2CppField(classPtr, "Pointer");
			NativeFieldInfoPtr_DeferredCompilation = IL2CPP.GetIl2CppField(classPtr, "DeferredCompilation");
			NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665218);
			NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665219);
			NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665220);
			NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665221);
			// Invoke binds a static method taking two IntPtr values, the same shape as the
			// delegate class's Invoke.
			NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665223);
		}

		private static readonly nint NativeFieldInfoPtr_Pointer;

		private static readonly nint NativeFieldInfoPtr_DeferredCompilation;

		private static readonly nint NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;

		private static readonly nint NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;

		private static readonly nint NativeMethodInfoPtr_Constructor_Public_Static_Void_0;

		private static readonly nint NativeMethodInfoPtr_Initialize_Public_Static_Void_0;

		private static readonly nint NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;
	}

	/// <summary>
	/// Same wrapper shape as the create-side delegate, but bound to the update-side native nested
	/// type and its own method tokens.
	/// </summary>
	[ObfuscatedName("Midalio.FABRIKSystem+__codegen__OnUpdate_00000679$PostfixBurstDelegate")]
	public sealed class OnUpdatePostfixBurstDelegate : Il2CppSystem.MulticastDelegate
	{
		/// <summary>
		/// Same steps as the create-side EndInvoke, but through this class's own EndInvoke handle,
		/// so the two delegate types never share method pointers.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
		public unsafe void EndInvoke(Il2CppSystem.IAsyncResult result)
		{
			Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
			nint intPtr = default;
			nint* intPtr2 = stackalloc nint[1];
			*intPtr2 = Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtr(result);
			nint intPtr3 = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, Il2CppInterop.Runtime.IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)intPtr2, ref intPtr);
			Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}

		public OnUpdatePostfixBurstDelegate(nint pointer) : base(pointer)
		{
		}

		/// <summary>
		/// Lets a managed Action&lt;nint, nint&gt; stand in for the update-side native delegate.
		/// </summary>
		public static implicit operator FABRIKSystem.OnUpdatePostfixBurstDelegate(System.Action<nint, nint> d) => Il2CppInterop.Runtime.DelegateSupport.ConvertDelegate<FABRIKSystem.OnUpdatePostfixBurstDelegate>((System.Delegate)(object)d);

		public static FABRIKSystem.OnUpdatePostfixBurstDelegate operator +(FABRIKSystem.OnUpdatePostfixBurstDelegate a, FABRIKSystem.OnUpdatePostfixBurstDelegate b) => Il2CppSystem.Delegate.Combine((Il2CppSystem.Delegate)a, (Il2CppSystem.Delegate)b).Cast<FABRIKSystem.OnUpdatePostfixBurstDelegate>();

		/// <summary>
		/// Returns null when removal empties the delegate, just as the create-side operator does.
		/// </summary>
		public static FABRIKSystem.OnUpdatePostfixBurstDelegate operator -(FABRIKSystem.OnUpdatePostfixBurstDelegate a, FABRIKSystem.OnUpdatePostfixBurstDelegate b) { var obj = Il2CppSystem.Delegate.Remove((Il2CppSystem.Delegate)a, (Il2CppSystem.Delegate)b); return ((object)obj) == null ? null : obj.Cast<FABRIKSystem.OnUpdatePostfixBurstDelegate>(); }

		/// <summary>
		/// Like the create-side delegate, this resolves its class and method handles without
		/// running the native class initializer.
		/// </summary>
		static OnUpdatePostfixBurstDelegate()
		{
			Il2CppClassPointerStore<FABRIKSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<FABRIKSystem>.NativeClassPtr, "__codegen__OnUpdate_00000679$PostfixBurstDelegate");
			var classPtr = Il2CppClassPointerStore<FABRIKSystem.OnUpdatePostfixBurstDelegate>.NativeClassPtr;
			NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665224);
			NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665225);
			NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665226);
			NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665227);
		}

		private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;

		private static readonly nint NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;

		private static readonly nint NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;

		private static readonly nint NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;
	}

	/// <summary>
	/// Static-only counterpart for the update entry point. Its Pointer and DeferredCompilation are
	/// native statics separate from the create side's.
	/// </summary>
	[ObfuscatedName("Midalio.FABRIKSystem+__codegen__OnUpdate_00000679$BurstDirectCall")]
	public abstract class OnUpdateBurstDirectCall : Il2CppSystem.Object
	{
		/// <summary>
		/// Same invoke-then-unbox sequence as the create side, returning the update entry's
		/// function pointer.
		/// </summary>
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2141042, XrefRangeEnd = 2141064, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
		public static unsafe nint GetFunctionPointer()
		{
			nint intPtr = default;
			nint* intPtr2 = null;
			nint intPtr3 = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, 0, (void**)intPtr2, ref intPtr);
			Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(intPtr);
			return *(nint*)Il2CppInterop.Runtime.IL2CPP.il2cpp_object_unbox(intPtr3);
		}
		
		[CallerCount(0)]
		[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2141064, XrefRangeEnd = 2141074, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
		public static unsafe void Constructor()
		{
			nint intPtr = default;
			nint* intPtr2 = null;
			nint intPtr3 = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, 0, (void**)intPtr2, ref intPtr);
			Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}
		
		/// <summary>
		/// Runs the update side's native static Initialize, with any native exception rethrown.
		/// </summary>
		[CallerCount(7)]
		[CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
		public static unsafe void Initialize()
		{
			nint intPtr = default;
			nint* intPtr2 = null;
			nint intPtr3 = Il2CppInterop.Runtime.IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, 0, (void**)intPtr2, ref intPtr);
			Il2CppInterop.Runtime.Il2CppException.RaiseExceptionIfNecessary(intPtr);
		}
		
		public OnUpdateBurstDirectCall(nint pointer) : base(pointer)
		{
		}

		/// <summary>
		/// Reads this class's own Pointer static. It is a different native field from the one on
		/// the create-side class.
		/// </summary>
		public static unsafe nint Pointer
		{
			get
			{
				nint intptr;
				Il2CppInterop.Runtime.IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, &intptr);
				return intptr;
			}
		}

		public static unsafe nint DeferredCompilation
		{
			get
			{
				nint intptr;
				Il2CppInterop.Runtime.IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, &intptr);
				return intptr;
			}
		}

		/// <summary>
		/// Keeps handles separate from the create side because the tokens differ, even though the
		/// method names repeat.
		/// </summary>
		static OnUpdateBurstDirectCall()
		{
			Il2CppClassPointerStore<FABRIKSystem.OnUpdateBurstDirectCall>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<FABRIKSystem>.NativeClassPtr, "__codegen__OnUpdate_00000679$BurstDirectCall");
			var classPtr = Il2CppClassPointerStore<FABRIKSystem.OnUpdateBurstDirectCall>.NativeClassPtr;
			IL2CPP.il2cpp_runtime_class_init(classPtr);
			NativeFieldInfoPtr_Pointer = IL2CPP.GetIl2CppField(classPtr, "Pointer");
			NativeFieldInfoPtr_DeferredCompilation = IL2CPP.GetIl2CppField(classPtr, "DeferredCompilation");
			NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665228);
			NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665229);
			NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665230);
			NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665231);
			NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665233);
		}

		private static readonly nint NativeFieldInfoPtr_Pointer;

		private static readonly nint NativeFieldInfoPtr_DeferredCompilation;

		private static readonly nint NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;

		private static readonly nint NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;

		private static readonly nint NativeMethodInfoPtr_Constructor_Public_Static_Void_0;

		private static readonly nint NativeMethodInfoPtr_Initialize_Public_Static_Void_0;

		private static readonly nint NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;
	}
}
}
