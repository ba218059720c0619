/*
 * Holds four integer offsets, one each for key frames, tracks, track groups and a hash table, as a
 * plain value struct.
 */
using static Unity.Mathematics.math;
using Unity.Entities;
using Unity.Mathematics;
using System.Runtime.CompilerServices;
using UnityEngine;
namespace Midalio
{
public struct GPUTrackSetPlacementData
{
    public int keyFramesOffset;
    public int tracksOffset;
    public int trackGroupsOffset;
    public int hashTableOffset;
}
}
