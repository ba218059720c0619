/*
 * Reads and writes animator controller parameter values stored on an entity. A read-only index
 * table maps a parameter's hashed name ID to a slot, and a writable buffer holds each slot's
 * current value. Every name-based or ID-based overload funnels into the FastAnimatorParameter
 * methods, which look up the slot and then read or write the buffer. The second part of the struct
 * supplies the query plumbing: the two required component types, dependency completion and
 * building a single aspect from an entity. A default aspect, which CreateAspect returns when
 * anything is missing, makes every getter return a default value and every setter do nothing.
 */
using System;
using Unity.Entities;
using System.Runtime.InteropServices;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Collections;
using Unity.Entities.Internal;
using Midalio;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;


namespace Midalio
{

[StructLayout(LayoutKind.Sequential)]
public partial struct AnimatorParametersAspect
{
	/// <summary>
	/// Sequential layout puts the index table first and the parameter buffer after it, each taking
	/// the size it needs, which grows when safety checks are enabled.
	/// </summary>
	public readonly RefRO < AnimatorControllerParameterIndexTableComponent > indexTable;

	public readonly DynamicBuffer < AnimatorControllerParameterComponent > parametersArr;


	public AnimatorParametersAspect(DynamicBuffer<AnimatorControllerParameterComponent> parametersArr, RefRO<AnimatorControllerParameterIndexTableComponent> indexTable)
	{
		this.parametersArr = parametersArr;
		this.indexTable = indexTable;
	}

	public float GetFloatParameter(FastAnimatorParameter param)
	{
		// Guards a default aspect, whose RefRO is not valid, before the table is dereferenced.
		if (!indexTable.IsValid) return default;
		// An unknown ID gives -1 here, in which case a default value is returned.
		var paramIndex = indexTable.ValueRO.GetParameterIndexByID(param.nameID);
		if (paramIndex < 0) return default;
		// The table's slot index is used on the buffer without a length check, so the table must
		// never hand out an index beyond the buffer's length.
		var floatVal = parametersArr[paramIndex].currentVal.floatV;
		return floatVal;
	}

	public int GetIntParameter(FastAnimatorParameter param)
	{
		if (!indexTable.IsValid) return default;
		var paramIndex = indexTable.ValueRO.GetParameterIndexByID(param.nameID);
		if (paramIndex < 0) return default;
		var floatVal = parametersArr[paramIndex].currentVal.intV;
		return floatVal;
	}

	public bool GetBoolParameter(FastAnimatorParameter param)
	{
		if (!indexTable.IsValid) return default;
		var paramIndex = indexTable.ValueRO.GetParameterIndexByID(param.nameID);
		if (paramIndex < 0) return default;
		var floatVal = parametersArr[paramIndex].currentVal.boolV;
		return floatVal;
	}

	public float GetFloatParameter(uint paramNameID) => GetFloatParameter(new FastAnimatorParameter { nameID = paramNameID });

	public int GetIntParameter(uint paramNameID) => GetIntParameter(new FastAnimatorParameter { nameID = paramNameID });

	public bool GetBoolParameter(uint paramNameID) => GetBoolParameter(new FastAnimatorParameter { nameID = paramNameID });

	public float GetFloatParameter(FixedString512Bytes paramName)
	{
		// Hashes the name on every call with Animator.StringToHash after converting it to a
		// managed string, and reinterprets the signed hash as uint. Callers that repeat the lookup
		// can hash once and use the uint or FastAnimatorParameter overloads.
		var nameID = (uint)Animator.StringToHash (paramName.ToString());
		return GetFloatParameter(nameID);
	}

	public int GetIntParameter(FixedString512Bytes paramName)
	{
		var nameID = (uint)Animator.StringToHash (paramName.ToString());
		return GetIntParameter(nameID);
	}

	public bool GetBoolParameter(FixedString512Bytes paramName)
	{
		var nameID = (uint)Animator.StringToHash (paramName.ToString());
		return GetBoolParameter(nameID);
	}

	/// <summary>
	/// Returns the whole stored value, so the caller picks the field that matches the parameter's
	/// type.
	/// </summary>
	public ParameterValue GetParameterValue(FastAnimatorParameter param)
	{
		if (!indexTable.IsValid) return default;
		var paramIndex = indexTable.ValueRO.GetParameterIndexByID(param.nameID);
		if (paramIndex < 0) return default;
		return parametersArr[paramIndex].currentVal;
	}

	public ParameterValue GetParameterValue(uint paramNameID) => GetParameterValue(new FastAnimatorParameter { nameID = paramNameID });

	public ParameterValue GetParameterValue(FixedString512Bytes paramName)
	{
		var nameID = (uint)Animator.StringToHash (paramName.ToString());
		return GetParameterValue(nameID);
	}

	public ParameterValue GetParameterValueByIndex(int idx)
	{
		// Bounds-checks the raw slot index, which also covers a default aspect whose buffer is not
		// created; with 4 parameters, for example, an idx of 4 or -1 returns default.
		if(!parametersArr.IsCreated || idx < 0 || idx >= parametersArr.Length)
			return default;
		return parametersArr[idx].currentVal;
	}

	public void SetParameterValue(FastAnimatorParameter param, ParameterValue inputValue)
	{
		if(!indexTable.IsValid)
			return;

		var paramIndex = indexTable.ValueRO.GetParameterIndexByID(param.nameID);
		if (paramIndex < 0)
			return;
		// The buffer indexer returns a copy of the element, so the modified copy must be written
		// back; changing currentVal on the copy alone would leave the stored value unchanged.
		var pm = parametersArr[paramIndex];
		pm.currentVal = inputValue;
		parametersArr[paramIndex] = pm;
	}

	public void SetTrigger(FastAnimatorParameter param)
	{
		// A trigger is stored as a bool set to true, and ResetTrigger clears it by writing false.
		var triggerParam = new ParameterValue() { boolV = true };
		SetParameterValue(param, triggerParam);
	}

	public void ResetTrigger(FastAnimatorParameter param) => SetParameterValue(param, new ParameterValue() { boolV = false});

	public void SetIntParameter(FastAnimatorParameter param, int intVal) => SetParameterValue(param, new ParameterValue() { intV = intVal});

	public void SetFloatParameter(FastAnimatorParameter param, float floatVal)
	{
		SetParameterValue(param, new ParameterValue () { floatV = floatVal});
	}

	public void SetBoolParameter(FastAnimatorParameter param, bool boolVal) => SetParameterValue(param, new ParameterValue() { boolV = boolVal});

	public void SetParameterValueByIndex(int idx, ParameterValue val)
	{
		if(!parametersArr.IsCreated || idx < 0 || idx >= parametersArr.Length)
			return;

		var p = parametersArr [idx];
		p.currentVal = val;
		parametersArr[idx] = p;
	}

	public void SetParameterValue(uint paramNameID, ParameterValue inputValue)
	{
		var p = new FastAnimatorParameter() { nameID = paramNameID };
		SetParameterValue(p, inputValue);
	}

	public void SetParameterValue(FixedString512Bytes paramName, ParameterValue inputValue)
	{
		var nameID = (uint)Animator.StringToHash (paramName.ToString());
		var p = new FastAnimatorParameter() { nameID = nameID };
		SetParameterValue(p, inputValue);
	}


	/// <summary>
	/// Returns -1 both for an unknown parameter and for a default aspect, so the result can go
	/// straight to GetParameterValueByIndex, which returns default for -1.
	/// </summary>
	public int GetParameterIndex(FastAnimatorParameter param) => indexTable.IsValid ? indexTable.ValueRO.GetParameterIndexByID(param.nameID) : -1;

	public bool HasParameter(FastAnimatorParameter param) => indexTable.IsValid ? indexTable.ValueRO.GetParameterIndexByID(param.nameID) != -1 : false;

	public bool HasParameter(uint paramID) => HasParameter(new FastAnimatorParameter { nameID = paramID });

	public bool HasParameter(FixedString512Bytes paramName)
	{
		var nameID = (uint)Animator.StringToHash (paramName.ToString());
		return HasParameter(nameID);
	}


	/// <summary>
	/// Reports the count kept in the index table, not the buffer's length.
	/// </summary>
	public int ParametersCount()
	{
		if (!indexTable.IsValid) return 0;
		return indexTable.ValueRO.parametersCount;
	}
}


public partial struct AnimatorParametersAspect : IAspect, IAspectCreate<AnimatorParametersAspect>
{

	/// <summary>
	/// Must match the two entries written by AddRequiredComponentTypes and
	/// AddComponentRequirementsTo.
	/// </summary>
	public static int GetRequiredComponentTypeCount() { return 2; }

	/// <summary>
	/// The buffer is requested writable because the setters write into it, while the index table is
	/// only ever read.
	/// </summary>
	public static void AddRequiredComponentTypes(ref Span<ComponentType> componentTypesToPopulate)
	{
		componentTypesToPopulate[0] = ComponentType.ReadWrite<AnimatorControllerParameterComponent>();
		componentTypesToPopulate[1] = ComponentType.ReadOnly<AnimatorControllerParameterIndexTableComponent>();
	}

	public void AddComponentRequirementsTo(ref UnsafeList<ComponentType> componentTypesListToPopulate)
	{
		// Reserving room for both types first lets AddNoResize append without growing the list.
		componentTypesListToPopulate.SetCapacity(componentTypesListToPopulate.Length + GetRequiredComponentTypeCount());

		componentTypesListToPopulate.AddNoResize(ComponentType.ReadWrite<AnimatorControllerParameterComponent>());
		componentTypesListToPopulate.AddNoResize(ComponentType.ReadOnly<AnimatorControllerParameterIndexTableComponent>());
	}

	public static Enumerator Query(EntityQuery query, TypeHandle handle) => new Enumerator(query, handle);


	/// <summary>
	/// Waits for scheduled jobs that write either component, so that reads on the main thread see
	/// finished data.
	/// </summary>
	public void CompleteDependencyBeforeRO(ref SystemState systemState)
	{
		systemState.EntityManager.CompleteDependencyBeforeRO<AnimatorControllerParameterComponent>();
		systemState.EntityManager.CompleteDependencyBeforeRO<AnimatorControllerParameterIndexTableComponent>();
	}

	/// <summary>
	/// Waits for jobs that read or write either component, including the index table that the
	/// aspect only reads.
	/// </summary>
	public void CompleteDependencyBeforeRW(ref SystemState systemState)
	{
		systemState.EntityManager.CompleteDependencyBeforeRW<AnimatorControllerParameterComponent>();
		systemState.EntityManager.CompleteDependencyBeforeRW<AnimatorControllerParameterIndexTableComponent>();
	}


	public AnimatorParametersAspect CreateAspect(global::Unity.Entities.Entity entity, ref global::Unity.Entities.SystemState systemState)
	{
		// Each check that fails returns a default aspect instead of throwing.
		if (!systemState.GetEntityStorageInfoLookup().Exists(entity))
			return default;

		var newParamArr = systemState.GetBufferLookup<AnimatorControllerParameterComponent>().TryGetBuffer(entity, out var r0);
		// The lookup is read-only, matching the RefRO that the aspect holds.
		var indexTableLookup = systemState.GetComponentLookup<AnimatorControllerParameterIndexTableComponent>(true);
		var newIndexTbl = indexTableLookup.HasComponent(entity);

		if (!newParamArr || !newIndexTbl)
			return default;

		var res = new AnimatorParametersAspect(r0, indexTableLookup.GetRefRO(entity));

		return res;
	}
}

}
