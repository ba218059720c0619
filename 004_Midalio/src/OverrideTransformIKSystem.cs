/*
 * Binds managed code to a native IL2CPP value type and its nested types, which together describe
 * an entity system, the chunk job it runs, and the handle and query data that job needs. Each
 * type's static constructor finds its native class, by assembly, namespace and name at the top
 * level or by name under its enclosing class for nested types, and then resolves field handles by
 * name and method handles by metadata token. Those class pointers are shared through
 * Il2CppClassPointerStore, so lookups go in a fixed order: system, then job, then the job's nested
 * types. Explicit byte offsets make the managed structs overlay the native memory. Only a few
 * native methods get callable wrappers; each passes arguments as raw pointers to
 * il2cpp_runtime_invoke and rethrows any native exception.
 */
using global::System;
using global::System.Runtime.InteropServices;
using global::Unity.Burst;
using global::Unity.Burst.Intrinsics;
using global::Unity.Collections;
using global::Unity.Collections.LowLevel.Unsafe;
using global::Unity.Entities;
using global::Unity.Jobs;
using global::Unity.Entities.Internal;
using global::Il2CppInterop.Common.Attributes;
using global::Il2CppInterop.Runtime;
using global::Il2CppInterop.Runtime.Injection;
using global::Il2CppInterop.Runtime.Runtime;
using global::Il2CppSystem;
using System.Runtime.InteropServices.ComTypes;
using Unity.Transforms;
using Unity.Mathematics;
using Unity.Burst.CompilerServices;
using UnityEngine;

namespace Midalio
{
	/// <summary>
	/// The explicit layout pins every instance field to a native byte offset. The handle block
	/// fills bytes 0 to 255, and each EntityQuery takes 16 bytes (256 to 271, then 272 to 287).
	/// Moving, adding or resizing a field means changing these offsets, or reads land on the wrong
	/// native bytes.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct OverrideTransformIKSystem
	{
		/// <summary>
		/// The static constructor fills these handles once. Every field read and native call made
		/// through this type depends on that constructor having run first.
		/// </summary>
		private static readonly System.IntPtr NativeFieldInfoPtr___TypeHandle;
		private static readonly System.IntPtr NativeFieldInfoPtr___query_1670967333_0;
		private static readonly System.IntPtr NativeFieldInfoPtr___query_1670967333_1;
		private static readonly System.IntPtr NativeMethodInfoPtr_OnCreate_Public_Virtual_Final_New_Void_byref_SystemState_0;
		private static readonly System.IntPtr NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0;
		private static readonly System.IntPtr NativeMethodInfoPtr___ScheduleViaJobChunkExtension_0_Private_JobHandle_OverrideTransformIKJob_EntityQuery_JobHandle_byref_SystemState_Boolean_0;
		private static readonly System.IntPtr NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;
		private static readonly System.IntPtr NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0;
		private static readonly System.IntPtr NativeMethodInfoPtr___codegen__OnCreate_Internal_Static_Void_IntPtr_IntPtr_0;
		private static readonly System.IntPtr NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0;
		private static readonly System.IntPtr NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0;
		private static readonly System.IntPtr NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_0;
		private static readonly System.IntPtr NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0;

		/// <summary>
		/// This block sits at offset 0 and its own layout ends at byte 256: four 40-byte lookups at
		/// 0, 40, 80 and 120, then a 96-byte query-and-handle block at 160. That is why the first
		/// query below starts at 256.
		/// </summary>
		[FieldOffset(0)]
		public TypeHandle __TypeHandle;

		/// <summary>
		/// The first of the two queries. It sits right after the 256-byte handle block.
		/// </summary>
		[FieldOffset(256)]
		public EntityQuery __query_1670967333_0;

		/// <summary>
		/// 272 minus 256 gives the 16-byte size that every EntityQuery field in this file is spaced
		/// by.
		/// </summary>
		[FieldOffset(272)]
		public EntityQuery __query_1670967333_1;

		/// <summary>
		/// Runs once, before any static member of this type is used. It finds the native class,
		/// runs that class's initializer, and then resolves three field handles by name and ten
		/// method handles by metadata token.
		/// </summary>
		static OverrideTransformIKSystem()
		{
			// The pointer is stored before anything else because the nested types' static
			// constructors (job, type handle, delegates) each look themselves up under this stored
			// pointer. If it is not yet set, those nested lookups have no parent class to search.
			Il2CppClassPointerStore<OverrideTransformIKSystem>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "OverrideTransformIKSystem");
			System.IntPtr classPtr = Il2CppClassPointerStore<OverrideTransformIKSystem>.NativeClassPtr;
			// The native class is initialized before its fields and methods are resolved, so
			// native static state exists before any wrapper reads or invokes it.
			IL2CPP.il2cpp_runtime_class_init(classPtr);
			NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(classPtr, "__TypeHandle");
			NativeFieldInfoPtr___query_1670967333_0 = IL2CPP.GetIl2CppField(classPtr, "__query_1670967333_0");
			NativeFieldInfoPtr___query_1670967333_1 = IL2CPP.GetIl2CppField(classPtr, "__query_1670967333_1");
			// Methods are bound by metadata token rather than by name. Overloads that share a
			// name, such as the two Execute methods or the Run and Schedule variants in the job,
			// are told apart this way without matching signatures. A token is only meaningful
			// against the loaded assembly's metadata.
			NativeMethodInfoPtr_OnCreate_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665237);
			NativeMethodInfoPtr_OnUpdate_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665238);
			NativeMethodInfoPtr___ScheduleViaJobChunkExtension_0_Private_JobHandle_OverrideTransformIKJob_EntityQuery_JobHandle_byref_SystemState_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665239);
			NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665240);
			NativeMethodInfoPtr_OnCreateForCompiler_Public_Virtual_Final_New_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665241);
			NativeMethodInfoPtr___codegen__OnCreate_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665242);
			NativeMethodInfoPtr___codegen__OnUpdate_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665243);
			NativeMethodInfoPtr___codegen__OnCreateForCompiler_Internal_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665244);
			NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665245);
			NativeMethodInfoPtr_Method_Public_Static_Void_IntPtr_IntPtr_PDM_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665246);
		}

		/// <summary>
		/// Native job layout: four 40-byte component lookups at 0, 40, 80 and 120. runtimeData
		/// spans 160 to 207, which is 48 bytes, and the 80-byte component type handle block runs
		/// from 208 to 287. The parent lookup comes before the animator reference lookup here, the
		/// reverse of the system's TypeHandle. Values copied between the two must be matched by
		/// field, not by position.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct OverrideTransformIKJob
		{
			private static readonly System.IntPtr NativeFieldInfoPtr_rigDefLookup;
			private static readonly System.IntPtr NativeFieldInfoPtr_localTransformLookup;
			private static readonly System.IntPtr NativeFieldInfoPtr_parentLookup;
			private static readonly System.IntPtr NativeFieldInfoPtr_animatorEntityRefLookup;
			private static readonly System.IntPtr NativeFieldInfoPtr_runtimeData;
			private static readonly System.IntPtr NativeFieldInfoPtr___TypeHandle;
			private static readonly System.IntPtr NativeMethodInfoPtr_Execute_Private_Void_OverrideTransformIKComponent_byref_AnimatorEntityRefComponent_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;
			private static readonly System.IntPtr NativeMethodInfoPtr___ThrowCodeGenException_Private_JobHandle_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Run_Public_Void_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_RunByRef_Public_Void_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Run_Public_Void_EntityQuery_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_RunByRef_Public_Void_EntityQuery_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Schedule_Public_JobHandle_JobHandle_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_JobHandle_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Schedule_Public_JobHandle_EntityQuery_JobHandle_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_EntityQuery_JobHandle_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Schedule_Public_Void_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleByRef_Public_Void_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Schedule_Public_Void_EntityQuery_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleByRef_Public_Void_EntityQuery_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_JobHandle_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_JobHandle_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_Void_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_Void_EntityQuery_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_EntityQuery_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0;

			/// <summary>
			/// The job is a nested native type. It is found under the system's class pointer, so
			/// this constructor relies on the system's static constructor having stored that
			/// pointer already.
			/// </summary>
			static OverrideTransformIKJob()
			{
				Il2CppClassPointerStore<OverrideTransformIKJob>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<OverrideTransformIKSystem>.NativeClassPtr, "OverrideTransformIKJob");
				System.IntPtr classPtr = Il2CppClassPointerStore<OverrideTransformIKJob>.NativeClassPtr;
				// As with the system, the class is initialized before its one-time lookups. Five
				// named fields and twenty-six method tokens are then resolved under this class
				// pointer.
				IL2CPP.il2cpp_runtime_class_init(classPtr);
				NativeFieldInfoPtr_rigDefLookup = IL2CPP.GetIl2CppField(classPtr, "rigDefLookup");
				NativeFieldInfoPtr_localTransformLookup = IL2CPP.GetIl2CppField(classPtr, "localTransformLookup");
				NativeFieldInfoPtr_parentLookup = IL2CPP.GetIl2CppField(classPtr, "parentLookup");
				NativeFieldInfoPtr_animatorEntityRefLookup = IL2CPP.GetIl2CppField(classPtr, "animatorEntityRefLookup");
				NativeFieldInfoPtr_runtimeData = IL2CPP.GetIl2CppField(classPtr, "runtimeData");
				NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(classPtr, "__TypeHandle");
				// The per-entity Execute and the chunk-level Execute share a name, so only their
				// distinct tokens keep the two handles apart.
				NativeMethodInfoPtr_Execute_Private_Void_OverrideTransformIKComponent_byref_AnimatorEntityRefComponent_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665247);
				NativeMethodInfoPtr_Execute_Public_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665248);
				NativeMethodInfoPtr___ThrowCodeGenException_Private_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665249);
				NativeMethodInfoPtr_Run_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665250);
				NativeMethodInfoPtr_RunByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665251);
				NativeMethodInfoPtr_Run_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665252);
				NativeMethodInfoPtr_RunByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665253);
				// The Schedule and ScheduleParallel handles come in pairs, a by-value form and a
				// ByRef form, each with its own token. Pairing one with the other's token would
				// call a method with a different parameter shape.
				NativeMethodInfoPtr_Schedule_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665254);
				NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665255);
				NativeMethodInfoPtr_Schedule_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665256);
				NativeMethodInfoPtr_ScheduleByRef_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665257);
				NativeMethodInfoPtr_Schedule_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665258);
				NativeMethodInfoPtr_ScheduleByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665259);
				NativeMethodInfoPtr_Schedule_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665260);
				NativeMethodInfoPtr_ScheduleByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665261);
				NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665262);
				NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665263);
				NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665264);
				NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665265);
				NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665266);
				NativeMethodInfoPtr_ScheduleParallelByRef_Public_JobHandle_EntityQuery_JobHandle_NativeArray_1_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665267);
				NativeMethodInfoPtr_ScheduleParallel_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665268);
				NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665269);
				NativeMethodInfoPtr_ScheduleParallel_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665270);
				NativeMethodInfoPtr_ScheduleParallelByRef_Public_Void_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665271);
				NativeMethodInfoPtr_Unity_Entities_IJobChunk_Execute_Private_Virtual_Final_New_Void_byref_ArchetypeChunk_Int32_Boolean_byref_v128_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665272);
			}

			/// <summary>
			/// Native layout: an 80-byte type handle block at 0 and DefaultQuery at 80. With the
			/// 16-byte query that makes 96 bytes, the span the system's TypeHandle reserves for
			/// this struct from 160 up to 256.
			/// </summary>
			[StructLayout(LayoutKind.Explicit)]
			public struct InternalCompilerQueryAndHandleData
			{
				private static readonly System.IntPtr NativeFieldInfoPtr___TypeHandle;
				private static readonly System.IntPtr NativeFieldInfoPtr_DefaultQuery;
				private static readonly System.IntPtr NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0;
				private static readonly System.IntPtr NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0;
				private static readonly System.IntPtr NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0;
				private static readonly System.IntPtr NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0;
				private static readonly System.IntPtr NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0;
				private static readonly System.IntPtr NativeMethodInfoPtr_Run_Public_Void_byref_OverrideTransformIKJob_EntityQuery_0;
				private static readonly System.IntPtr NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_OverrideTransformIKJob_EntityQuery_JobHandle_0;
				private static readonly System.IntPtr NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_OverrideTransformIKJob_EntityQuery_JobHandle_0;
				private static readonly System.IntPtr NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_OverrideTransformIKJob_EntityQuery_byref_SystemState_0;
				private static readonly System.IntPtr NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_OverrideTransformIKJob_EntityQuery_JobHandle_byref_SystemState_0;
				private static readonly System.IntPtr NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_OverrideTransformIKJob_EntityManager_0;

				static InternalCompilerQueryAndHandleData()
				{
					// This type is two levels deep and is found under the job's class pointer,
					// which itself was found under the system's. The chain must therefore be
					// resolved system first, then job, then this type.
					Il2CppClassPointerStore<InternalCompilerQueryAndHandleData>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<OverrideTransformIKJob>.NativeClassPtr, "InternalCompilerQueryAndHandleData");
					System.IntPtr classPtr = Il2CppClassPointerStore<InternalCompilerQueryAndHandleData>.NativeClassPtr;
					IL2CPP.il2cpp_runtime_class_init(classPtr);
					NativeFieldInfoPtr___TypeHandle = IL2CPP.GetIl2CppField(classPtr, "__TypeHandle");
					NativeFieldInfoPtr_DefaultQuery = IL2CPP.GetIl2CppField(classPtr, "DefaultQuery");
					// This type holds its own AssignQueries handle, separate from the system's
					// AssignQueries handle. The two come from different tokens under different
					// classes and are not interchangeable.
					NativeMethodInfoPtr___AssignQueries_Private_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665273);
					NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665274);
					NativeMethodInfoPtr_AddRequiredComponentTypes_Public_Static_Void_byref_Span_1_ComponentType_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665275);
					NativeMethodInfoPtr_QueryHasRequiredComponentsForExecuteMethodToRun_Public_Static_Boolean_byref_EntityQuery_byref_Span_1_ComponentType_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665276);
					NativeMethodInfoPtr_Init_Public_Void_byref_SystemState_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665277);
					NativeMethodInfoPtr_Run_Public_Void_byref_OverrideTransformIKJob_EntityQuery_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665278);
					NativeMethodInfoPtr_Schedule_Public_JobHandle_byref_OverrideTransformIKJob_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665279);
					NativeMethodInfoPtr_ScheduleParallel_Public_JobHandle_byref_OverrideTransformIKJob_EntityQuery_JobHandle_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665280);
					NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_Void_byref_OverrideTransformIKJob_EntityQuery_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665281);
					NativeMethodInfoPtr_UpdateBaseEntityIndexArray_Public_JobHandle_byref_OverrideTransformIKJob_EntityQuery_JobHandle_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665282);
					NativeMethodInfoPtr_AssignEntityManager_Public_Void_byref_OverrideTransformIKJob_EntityManager_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665283);
				}

				/// <summary>
				/// Two ComponentTypeHandle fields of 40 bytes each, at 0 and 40, make this an
				/// 80-byte block. The job embeds it at 208, and the query-and-handle struct embeds
				/// it at 0.
				/// </summary>
				[StructLayout(LayoutKind.Explicit)]
				public struct TypeHandle
				{
					private static readonly System.IntPtr NativeFieldInfoPtr___Midalio_OverrideTransformIKComponent_RW_ComponentTypeHandle;
					private static readonly System.IntPtr NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle;
					private static readonly System.IntPtr NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;
					private static readonly System.IntPtr NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0;

					[FieldOffset(0)]
					public ComponentTypeHandle<OverrideTransformIKComponent> __Midalio_OverrideTransformIKComponent_RW_ComponentTypeHandle;

					[FieldOffset(40)]
					public ComponentTypeHandle<AnimatorEntityRefComponent> __Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle;

					static TypeHandle()
					{
						// This type is three levels deep: it is found under the query-and-handle
						// type, which depends on the job's pointer, which depends on the system's.
						Il2CppClassPointerStore<InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<InternalCompilerQueryAndHandleData>.NativeClassPtr, "TypeHandle");
						System.IntPtr classPtr = Il2CppClassPointerStore<InternalCompilerQueryAndHandleData.TypeHandle>.NativeClassPtr;
						IL2CPP.il2cpp_runtime_class_init(classPtr);
						NativeFieldInfoPtr___Midalio_OverrideTransformIKComponent_RW_ComponentTypeHandle = IL2CPP.GetIl2CppField(classPtr, "__Midalio_OverrideTransformIKComponent_RW_ComponentTypeHandle");
						NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle = IL2CPP.GetIl2CppField(classPtr, "__Midalio_AnimatorEntityRefComponent_RO_ComponentTypeHandle");
						// Two method handles are resolved, AssignHandles and Update. Both take the
						// system state by reference, so a wrapper for either would need a pointer
						// to that state as its only argument.
						NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665284);
						NativeMethodInfoPtr_Update_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665285);
					}
				}

				/// <summary>
				/// Occupies bytes 0 to 79, so DefaultQuery cannot start before 80.
				/// </summary>
				[FieldOffset(0)]
				public TypeHandle __TypeHandle;

				/// <summary>
				/// Inside the system this field lands at byte 160 plus 80, which is 240 of the
				/// system's TypeHandle and so 240 of the system itself.
				/// </summary>
				[FieldOffset(80)]
				public EntityQuery DefaultQuery;

				/// <summary>
				/// The method is static, so IntPtr.Zero stands in for the instance and a null
				/// argument array is passed because it takes no parameters. A native exception
				/// comes back through exceptionPtr and is rethrown before the result is touched.
				/// </summary>
				[CallerCount(0)]
				public unsafe static int GetRequiredComponentTypeCount()
				{
					System.IntPtr exceptionPtr = default(System.IntPtr);
					void** arguments = null;
					System.IntPtr resultPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetRequiredComponentTypeCount_Public_Static_Int32_0, System.IntPtr.Zero, (void**)arguments, ref exceptionPtr);
					Il2CppException.RaiseExceptionIfNecessary(exceptionPtr);
					// The native call returns the int boxed as an object. It is unboxed and read
					// through an int pointer. This line is only reached when no exception was
					// raised.
					return *(int*)IL2CPP.il2cpp_object_unbox(resultPtr);
				}
			}
			/// <summary>
			/// Holds a single method handle, taking one int, resolved under the job's class. No
			/// instance fields are mapped.
			/// </summary>
			[StructLayout(LayoutKind.Explicit)]
			public struct InternalCompiler
			{
				private static readonly System.IntPtr NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0;

				static InternalCompiler()
				{
					// Like the query-and-handle type, this one is found under the job's pointer.
					// It therefore needs the job's static constructor to have stored that pointer
					// first.
					Il2CppClassPointerStore<InternalCompiler>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<OverrideTransformIKJob>.NativeClassPtr, "InternalCompiler");
					System.IntPtr classPtr = Il2CppClassPointerStore<InternalCompiler>.NativeClassPtr;
					IL2CPP.il2cpp_runtime_class_init(classPtr);
					NativeMethodInfoPtr_CheckForErrors_Public_Static_Void_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665286);
				}
			}

			/// <summary>
			/// Each ComponentLookup in this struct takes 40 bytes, which is where the 0, 40, 80 and
			/// 120 spacing of the four lookups comes from.
			/// </summary>
			[FieldOffset(0)]
			public ComponentLookup<RigDefinitionComponent> rigDefLookup;

			[FieldOffset(40)]
			public ComponentLookup<LocalTransform> localTransformLookup;

			/// <summary>
			/// Byte 80 here holds the Parent lookup. In the system's TypeHandle the same offset
			/// holds the animator reference lookup instead.
			/// </summary>
			[FieldOffset(80)]
			public ComponentLookup<Parent> parentLookup;

			[FieldOffset(120)]
			public ComponentLookup<AnimatorEntityRefComponent> animatorEntityRefLookup;

			/// <summary>
			/// Sits between the last lookup, ending at 160, and the type handle block at 208. That
			/// gives it 48 bytes; a size change here shifts everything after it.
			/// </summary>
			[FieldOffset(160)]
			public RuntimeAnimationData runtimeData;

			/// <summary>
			/// This is the same 80-byte struct nested in InternalCompilerQueryAndHandleData. Here
			/// it starts at 208, so the job's mapped fields end at byte 288.
			/// </summary>
			[FieldOffset(208)]
			public InternalCompilerQueryAndHandleData.TypeHandle __TypeHandle;
		}

		/// <summary>
		/// 256-byte native layout: four 40-byte lookups, then the 96-byte query-and-handle block at
		/// 160. Its size fixes the offsets of both queries in the enclosing system.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct TypeHandle
		{
			private static readonly System.IntPtr NativeFieldInfoPtr___Midalio_RigDefinitionComponent_RO_ComponentLookup;
			private static readonly System.IntPtr NativeFieldInfoPtr___Unity_Transforms_LocalTransform_RO_ComponentLookup;
			private static readonly System.IntPtr NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentLookup;
			private static readonly System.IntPtr NativeFieldInfoPtr___Unity_Transforms_Parent_RO_ComponentLookup;
			private static readonly System.IntPtr NativeFieldInfoPtr___Midalio_OverrideTransformIKSystem_OverrideTransformIKJob_WithDefaultQuery_JobEntityTypeHandle;
			private static readonly System.IntPtr NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0;

			[FieldOffset(0)]
			public ComponentLookup<RigDefinitionComponent> __Midalio_RigDefinitionComponent_RO_ComponentLookup;

			[FieldOffset(40)]
			public ComponentLookup<LocalTransform> __Unity_Transforms_LocalTransform_RO_ComponentLookup;

			[FieldOffset(80)]
			public ComponentLookup<AnimatorEntityRefComponent> __Midalio_AnimatorEntityRefComponent_RO_ComponentLookup;

			[FieldOffset(120)]
			public ComponentLookup<Parent> __Unity_Transforms_Parent_RO_ComponentLookup;

			/// <summary>
			/// This nested block is 96 bytes, 80 for its type handles and 16 for its query. It
			/// fills 160 to 255 exactly, and its DefaultQuery falls at byte 240 of this struct.
			/// </summary>
			[FieldOffset(160)]
			public OverrideTransformIKJob.InternalCompilerQueryAndHandleData __Midalio_OverrideTransformIKSystem_OverrideTransformIKJob_WithDefaultQuery_JobEntityTypeHandle;

			static TypeHandle()
			{
				// Found under the system's class pointer. This is a different native type from the
				// job's nested TypeHandle, so the two static constructors resolve unrelated
				// handles.
				Il2CppClassPointerStore<OverrideTransformIKSystem.TypeHandle>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<OverrideTransformIKSystem>.NativeClassPtr, "TypeHandle");
				System.IntPtr classPtr = Il2CppClassPointerStore<OverrideTransformIKSystem.TypeHandle>.NativeClassPtr;
				IL2CPP.il2cpp_runtime_class_init(classPtr);
				NativeFieldInfoPtr___Midalio_RigDefinitionComponent_RO_ComponentLookup = IL2CPP.GetIl2CppField(classPtr, "__Midalio_RigDefinitionComponent_RO_ComponentLookup");
				NativeFieldInfoPtr___Unity_Transforms_LocalTransform_RO_ComponentLookup = IL2CPP.GetIl2CppField(classPtr, "__Unity_Transforms_LocalTransform_RO_ComponentLookup");
				NativeFieldInfoPtr___Midalio_AnimatorEntityRefComponent_RO_ComponentLookup = IL2CPP.GetIl2CppField(classPtr, "__Midalio_AnimatorEntityRefComponent_RO_ComponentLookup");
				NativeFieldInfoPtr___Unity_Transforms_Parent_RO_ComponentLookup = IL2CPP.GetIl2CppField(classPtr, "__Unity_Transforms_Parent_RO_ComponentLookup");
				NativeFieldInfoPtr___Midalio_OverrideTransformIKSystem_OverrideTransformIKJob_WithDefaultQuery_JobEntityTypeHandle = IL2CPP.GetIl2CppField(classPtr, "__Midalio_OverrideTransformIKSystem_OverrideTransformIKJob_WithDefaultQuery_JobEntityTypeHandle");
				// The only method handle here is AssignHandles. It takes the system state by
				// reference, like the system's own OnCreate and OnUpdate handles.
				NativeMethodInfoPtr___AssignHandles_Public_Void_byref_SystemState_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665287);
			}
		}

		/// <summary>
		/// Managed face of a native multicast delegate type whose Invoke takes two IntPtr values.
		/// The attribute's string is the same name the static constructor passes to the nested type
		/// lookup.
		/// </summary>
		[ObfuscatedName("Midalio.OverrideTransformIKSystem+__codegen__OnCreate_000006B3$PostfixBurstDelegate")]
		public sealed class OnCreateBurstDelegate : Il2CppSystem.MulticastDelegate
		{
			private static readonly System.IntPtr NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;

			static OnCreateBurstDelegate()
			{
				// Unlike the other static constructors in this file, this one does not call
				// il2cpp_runtime_class_init. It only resolves the four method handles under the
				// nested class.
				Il2CppClassPointerStore<OnCreateBurstDelegate>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<OverrideTransformIKSystem>.NativeClassPtr, "__codegen__OnCreate_000006B3$PostfixBurstDelegate");
				System.IntPtr classPtr = Il2CppClassPointerStore<OnCreateBurstDelegate>.NativeClassPtr;
				NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665288);
				NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665289);
				NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665290);
				NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665291);
			}

			/// <summary>
			/// Instance wrapper around the native EndInvoke. It takes one IAsyncResult and returns
			/// nothing.
			/// </summary>
			[CallerCount(0)]
			[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
			public unsafe void EndInvoke(Il2CppSystem.IAsyncResult asyncResult)
			{
				// The pointer from this first conversion is discarded. The instance pointer
				// actually used is computed again in the invoke call below.
				IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
				System.IntPtr exceptionPtr = default(System.IntPtr);
				// A one-slot stack array holds the native pointer to asyncResult. It lives only
				// until this method returns, which is long enough because the invoke is
				// synchronous.
				System.IntPtr* arguments = stackalloc System.IntPtr[1];
				*arguments = IL2CPP.Il2CppObjectBaseToPtr(asyncResult);
				System.IntPtr resultPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)arguments, ref exceptionPtr);
				// The returned pointer is ignored because the method is void. Only the exception
				// check matters, and it rethrows any native failure.
				Il2CppException.RaiseExceptionIfNecessary(exceptionPtr);
			}

			/// <summary>
			/// Wraps an existing native delegate object by its pointer. No native object is created
			/// here.
			/// </summary>
			public OnCreateBurstDelegate(System.IntPtr pointer) : base(pointer)
			{
			}

			/// <summary>
			/// Lets a managed callback taking two pointers be used where this native delegate type
			/// is expected. DelegateSupport builds the native delegate that calls back into the
			/// action.
			/// </summary>
			public static implicit operator OnCreateBurstDelegate(System.Action<System.IntPtr, System.IntPtr> action) => DelegateSupport.ConvertDelegate<OnCreateBurstDelegate>(action);

			/// <summary>
			/// Combine then Cast. The resulting invocation list holds first's targets followed by
			/// second's, and the result is typed as this delegate again.
			/// </summary>
			public static OnCreateBurstDelegate operator +(OnCreateBurstDelegate first, OnCreateBurstDelegate second)
			{
				return Il2CppSystem.Delegate.Combine(first, second).Cast<OnCreateBurstDelegate>();
			}

			/// <summary>
			/// When removal leaves no targets, Remove returns null. The null check then skips Cast
			/// and the operator returns null. For example, (a + b) - b yields a, while a - a yields
			/// null.
			/// </summary>
			public static OnCreateBurstDelegate operator -(OnCreateBurstDelegate first, OnCreateBurstDelegate second)
			{
				Il2CppSystem.Delegate remaining = Il2CppSystem.Delegate.Remove(first, second);
				OnCreateBurstDelegate result = null;
				if (remaining != null)
				{
					result = remaining.Cast<OnCreateBurstDelegate>();
				}
				return result;
			}
		}

		/// <summary>
		/// Exposes two native static fields and several static methods of another nested native
		/// type. Every member used here is static, and calls pass IntPtr.Zero as the instance.
		/// </summary>
		[ObfuscatedName("Midalio.OverrideTransformIKSystem+__codegen__OnCreate_000006B3$BurstDirectCall")]
		public abstract class OnCreateBurstDirectCall : Il2CppSystem.Object
		{
			private static readonly System.IntPtr NativeFieldInfoPtr_Pointer;
			private static readonly System.IntPtr NativeFieldInfoPtr_DeferredCompilation;
			private static readonly System.IntPtr NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Constructor_Public_Static_Void_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Initialize_Public_Static_Void_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;

			static OnCreateBurstDirectCall()
			{
				Il2CppClassPointerStore<OnCreateBurstDirectCall>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<OverrideTransformIKSystem>.NativeClassPtr, "__codegen__OnCreate_000006B3$BurstDirectCall");
				System.IntPtr classPtr = Il2CppClassPointerStore<OnCreateBurstDirectCall>.NativeClassPtr;
				IL2CPP.il2cpp_runtime_class_init(classPtr);
				// Pointer and DeferredCompilation are resolved as fields by name. The properties
				// below read them through these handles on every access.
				NativeFieldInfoPtr_Pointer = IL2CPP.GetIl2CppField(classPtr, "Pointer");
				NativeFieldInfoPtr_DeferredCompilation = IL2CPP.GetIl2CppField(classPtr, "DeferredCompilation");
				NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665292);
				NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665293);
				NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665294);
				NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665295);
				NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665297);
			}

			/// <summary>
			/// Copies the raw pointer-sized static value into a local on each read. The value is
			/// never cached, so every call sees the field's current native contents. There is no
			/// setter.
			/// </summary>
			public static unsafe nint Pointer
			{
				get
				{
					nint result;
					IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, (void*)(&result));
					return result;
				}
			}

			/// <summary>
			/// Same read pattern as Pointer. The native value is returned as a raw nint without any
			/// interpretation.
			/// </summary>
			public static unsafe nint DeferredCompilation
			{
				get
				{
					nint result;
					IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, (void*)(&result));
					return result;
				}
			}
			
			/// <summary>
			/// Static call with no arguments. The pointer-sized result comes back boxed and is read
			/// through an nint pointer once the exception check passes.
			/// </summary>
			[CallerCount(0)]
			[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2141355, XrefRangeEnd = 2141377, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
			public unsafe static nint GetFunctionPointer()
			{
				System.IntPtr exceptionPtr = default(System.IntPtr);
				void** arguments = null;
				System.IntPtr resultPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, System.IntPtr.Zero, (void**)arguments, ref exceptionPtr);
				Il2CppException.RaiseExceptionIfNecessary(exceptionPtr);
				return *(nint*)IL2CPP.il2cpp_object_unbox(resultPtr);
			}
			
			/// <summary>
			/// Calls a native static method named Constructor. This is not the managed type's
			/// constructor, and nothing is returned.
			/// </summary>
			[CallerCount(0)]
			[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2141377, XrefRangeEnd = 2141387, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
			public unsafe static void Constructor()
			{
				System.IntPtr exceptionPtr = default(System.IntPtr);
				void** arguments = null;
				System.IntPtr resultPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, System.IntPtr.Zero, (void**)arguments, ref exceptionPtr);
				Il2CppException.RaiseExceptionIfNecessary(exceptionPtr);
			}

			/// <summary>
			/// Static, no arguments, no result. Any exception it raises natively surfaces here
			/// through RaiseExceptionIfNecessary.
			/// </summary>
			[CallerCount(7)]
			[CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
			public unsafe static void Initialize()
			{
				System.IntPtr exceptionPtr = default(System.IntPtr);
				void** arguments = null;
				System.IntPtr resultPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, System.IntPtr.Zero, (void**)arguments, ref exceptionPtr);
				Il2CppException.RaiseExceptionIfNecessary(exceptionPtr);
			}

			/// <summary>
			/// Wraps an existing native object pointer. Since the class is abstract, only derived
			/// wrappers or the static members are reachable.
			/// </summary>
			public OnCreateBurstDirectCall(System.IntPtr pointer) : base(pointer)
			{
			}
		}

		/// <summary>
		/// Same delegate shape as OnCreateBurstDelegate, bound to a different nested native type
		/// with its own method tokens. The two share no handles, so a change to one is not seen by
		/// the other.
		/// </summary>
		[ObfuscatedName("Midalio.OverrideTransformIKSystem+__codegen__OnUpdate_000006B4$PostfixBurstDelegate")]
		public sealed class OnUpdateBurstDelegate : Il2CppSystem.MulticastDelegate
		{
			private static readonly System.IntPtr NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0;

			static OnUpdateBurstDelegate()
			{
				// As in the OnCreate delegate, no class initializer is run; only the four method
				// handles are resolved.
				Il2CppClassPointerStore<OnUpdateBurstDelegate>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<OverrideTransformIKSystem>.NativeClassPtr, "__codegen__OnUpdate_000006B4$PostfixBurstDelegate");
				System.IntPtr classPtr = Il2CppClassPointerStore<OnUpdateBurstDelegate>.NativeClassPtr;
				NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665298);
				NativeMethodInfoPtr_Invoke_Public_Virtual_New_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665299);
				NativeMethodInfoPtr_BeginInvoke_Public_Virtual_New_IAsyncResult_IntPtr_IntPtr_AsyncCallback_Object_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665300);
				NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665301);
			}

			/// <summary>
			/// Mirrors OnCreateBurstDelegate.EndInvoke, but uses this type's own EndInvoke handle.
			/// </summary>
			[CallerCount(0)]
			[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 0, XrefRangeEnd = 0, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
			public unsafe void EndInvoke(Il2CppSystem.IAsyncResult asyncResult)
			{
				IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
				System.IntPtr exceptionPtr = default(System.IntPtr);
				// One stack slot carries the asyncResult pointer into the native call.
				System.IntPtr* arguments = stackalloc System.IntPtr[1];
				*arguments = IL2CPP.Il2CppObjectBaseToPtr(asyncResult);
				System.IntPtr resultPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EndInvoke_Public_Virtual_New_Void_IAsyncResult_0, IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)arguments, ref exceptionPtr);
				Il2CppException.RaiseExceptionIfNecessary(exceptionPtr);
			}

			public OnUpdateBurstDelegate(System.IntPtr pointer) : base(pointer)
			{
			}

			/// <summary>
			/// Converts a managed two-pointer callback into this native delegate type through
			/// DelegateSupport.
			/// </summary>
			public static implicit operator OnUpdateBurstDelegate(System.Action<System.IntPtr, System.IntPtr> action) => DelegateSupport.ConvertDelegate<OnUpdateBurstDelegate>(action);

			public static OnUpdateBurstDelegate operator +(OnUpdateBurstDelegate first, OnUpdateBurstDelegate second)
			{
				return Il2CppSystem.Delegate.Combine(first, second).Cast<OnUpdateBurstDelegate>();
			}

			/// <summary>
			/// Returns null when removing second leaves no targets, just like the OnCreate
			/// operator.
			/// </summary>
			public static OnUpdateBurstDelegate operator -(OnUpdateBurstDelegate first, OnUpdateBurstDelegate second)
			{
				Il2CppSystem.Delegate remaining = Il2CppSystem.Delegate.Remove(first, second);
				OnUpdateBurstDelegate result = null;
				if (remaining != null)
				{
					result = remaining.Cast<OnUpdateBurstDelegate>();
				}
				return result;
			}
		}

		/// <summary>
		/// Counterpart of OnCreateBurstDirectCall for the update path. It resolves its own field
		/// handles and method tokens under its own nested native class.
		/// </summary>
		[ObfuscatedName("Midalio.OverrideTransformIKSystem+__codegen__OnUpdate_000006B4$BurstDirectCall")]
		public abstract class OnUpdateBurstDirectCall : Il2CppSystem.Object
		{
			private static readonly System.IntPtr NativeFieldInfoPtr_Pointer;
			private static readonly System.IntPtr NativeFieldInfoPtr_DeferredCompilation;
			private static readonly System.IntPtr NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Constructor_Public_Static_Void_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Initialize_Public_Static_Void_0;
			private static readonly System.IntPtr NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0;

			static OnUpdateBurstDirectCall()
			{
				Il2CppClassPointerStore<OnUpdateBurstDirectCall>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<OverrideTransformIKSystem>.NativeClassPtr, "__codegen__OnUpdate_000006B4$BurstDirectCall");
				System.IntPtr classPtr = Il2CppClassPointerStore<OnUpdateBurstDirectCall>.NativeClassPtr;
				IL2CPP.il2cpp_runtime_class_init(classPtr);
				NativeFieldInfoPtr_Pointer = IL2CPP.GetIl2CppField(classPtr, "Pointer");
				NativeFieldInfoPtr_DeferredCompilation = IL2CPP.GetIl2CppField(classPtr, "DeferredCompilation");
				NativeMethodInfoPtr_GetFunctionPointerDiscard_Private_Static_Void_byref_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665302);
				NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665303);
				NativeMethodInfoPtr_Constructor_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665304);
				NativeMethodInfoPtr_Initialize_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665305);
				NativeMethodInfoPtr_Invoke_Public_Static_Void_IntPtr_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100665307);
			}

			/// <summary>
			/// Reads the native static Pointer field fresh on each access and copies it into a
			/// local nint.
			/// </summary>
			public static unsafe nint Pointer
			{
				get
				{
					nint result;
					IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_Pointer, (void*)(&result));
					return result;
				}
			}

			/// <summary>
			/// Reads the native static DeferredCompilation field the same way, with no caching.
			/// </summary>
			public static unsafe nint DeferredCompilation
			{
				get
				{
					nint result;
					IL2CPP.il2cpp_field_static_get_value(NativeFieldInfoPtr_DeferredCompilation, (void*)(&result));
					return result;
				}
			}
			
			/// <summary>
			/// Static invoke with no arguments. The boxed native int is unboxed only after any
			/// native exception has been rethrown.
			/// </summary>
			[CallerCount(0)]
			[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2141441, XrefRangeEnd = 2141463, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
			public unsafe static nint GetFunctionPointer()
			{
				System.IntPtr exceptionPtr = default(System.IntPtr);
				void** arguments = null;
				System.IntPtr resultPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_GetFunctionPointer_Private_Static_IntPtr_0, System.IntPtr.Zero, (void**)arguments, ref exceptionPtr);
				Il2CppException.RaiseExceptionIfNecessary(exceptionPtr);
				return *(nint*)IL2CPP.il2cpp_object_unbox(resultPtr);
			}
			
			/// <summary>
			/// Invokes the native static method named Constructor for this nested type; nothing is
			/// returned.
			/// </summary>
			[CallerCount(0)]
			[CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2141463, XrefRangeEnd = 2141473, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
			public unsafe static void Constructor()
			{
				System.IntPtr exceptionPtr = default(System.IntPtr);
				void** arguments = null;
				System.IntPtr resultPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Constructor_Public_Static_Void_0, System.IntPtr.Zero, (void**)arguments, ref exceptionPtr);
				Il2CppException.RaiseExceptionIfNecessary(exceptionPtr);
			}

			/// <summary>
			/// Invokes this type's native Initialize. Any exception it raises surfaces through
			/// RaiseExceptionIfNecessary before returning.
			/// </summary>
			[CallerCount(7)]
			[CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
			public unsafe static void Initialize()
			{
				System.IntPtr exceptionPtr = default(System.IntPtr);
				void** arguments = null;
				System.IntPtr resultPtr = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Public_Static_Void_0, System.IntPtr.Zero, (void**)arguments, ref exceptionPtr);
				Il2CppException.RaiseExceptionIfNecessary(exceptionPtr);
			}

			/// <summary>
			/// Wraps an existing native object pointer without creating a native object.
			/// </summary>
			public OnUpdateBurstDirectCall(System.IntPtr pointer) : base(pointer)
			{
			}
		}
	}
}
