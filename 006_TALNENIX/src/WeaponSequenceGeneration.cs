/*
 * Holds the settings that WeaponData.GenerateSequences reads to build shot sequences: how many to
 * create, the bullet, how origin IDs are assigned, the spread and the activation time.
 */
using System;
using TALNENIX.Model;
using Unity.Serialization;

[Serializable]
public sealed class WeaponSequenceGeneration
{
    [DontSerialize] public int sequenceCount;
    public float activationTime;
    
    public BulletSO bullet;
    [DontSerialize] public bool isIncrementalOriginID;
    [DontSerialize] public int originID;

    [DontSerialize] public float spread;
    
    [DontSerialize] public bool isIncrementalSequenceID;
    [DontSerialize] public int sequenceID;
}
