/*
 * Copies an animation event's name hash and its float, int and string-hash parameters from a blob
 * into component data.
 */
using Unity.Entities;

namespace Midalio
{
public struct AnimationEventComponent: IComponentData
{
	public uint nameHash;
	public float floatParam;
	public int intParam;
	public uint stringParamHash;

	public AnimationEventComponent(ref AnimationEventBlob aeb)
	{
		nameHash = aeb.nameHash;
		floatParam = aeb.floatParam;
		intParam = aeb.intParam;
		stringParamHash = aeb.stringParamHash;
	}
}
}
