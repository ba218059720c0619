/*
 * Buffer element holding one controller parameter. It stores a uint hash at offset 0, a type tag
 * at offset 4 and a value at offset 8. The typed accessors all read or write that one value field.
 */
using Unity.Entities;
using System.Runtime.InteropServices;

namespace Midalio
{
	[StructLayout(LayoutKind.Explicit)]
	public struct AnimatorControllerParameterComponent: IBufferElementData
	{
		[FieldOffset(0)] public uint hash;
		[FieldOffset(4)] public ControllerParameterType type;
		[FieldOffset(8)] public ParameterValue value;

		public float FloatValue { get => value.floatValue; set => this.value.floatValue = value; }
		public int IntValue { get => value.intValue; set => this.value.intValue = value; }
		public bool BoolValue { get => value.boolValue; set => this.value.boolValue = value; }

		/// <summary>
		/// A trigger is stored as the bool value set to true.
		/// </summary>
		public void SetTrigger()
		{
			BoolValue = true;
		}
	}
}
