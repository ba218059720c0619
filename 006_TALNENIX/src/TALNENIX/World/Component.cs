/*
 * Unmanaged Entities component structs and enums: a singleton for the hero target position,
 * per-enemy target choice, steering and distance-control settings, a snapshot of camera matrices,
 * a reference to the hero's Transform, magnetic pickup configuration and per-item state, and push
 * impact data. The structs only carry data and hold no logic of their own. The ones that implement
 * IEnableableComponent can be switched on or off per entity without adding or removing the
 * component, which avoids a structural change.
 */
using System;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;

namespace TALNENIX.World
{
    public struct HeroTargetSingleton : IComponentData
    {
        public float3 Position;
        public bool IsActive;
    }
    
    public struct EnemyTarget : IComponentData
    {
        /// <summary>
        /// None is the zero value of EnemyTargetType, so a default-initialized EnemyTarget starts
        /// with no target type.
        /// </summary>
        public EnemyTargetType Type;
        public float3 CustomPosition;
    }

    public enum EnemyTargetType
    {
        None,
        Hero,
        Custom
    }

    public struct EnemySteering : IComponentData, IEnableableComponent
    {
        public float Speed;
        public float StoppingDistance;
        public bool AutoBreaking;
    }

    public struct EnemyFrozenState : IComponentData
    {
        public bool IsFrozen;
    }
    
    public struct EnemyDistanceControl : IComponentData, IEnableableComponent
    {
        public float ViewportThreshold;
        public float OuterThreshold;
        public float BackToSpawnThresholdSecond;
        public float2 SpawnOffset;
        public float OutsideThresholdStartTime;
        public bool HasEnteredCriticalArea;
        public bool EnableDistanceControl;
        public float InitialMovementSpeed;
    }
    
    public struct MainCameraData : IComponentData
    {
        /// <summary>
        /// The forward and inverse matrices are both stored, so a reader gets world-to-camera and
        /// camera-to-world transforms without inverting anything.
        /// </summary>
        public float4x4 WorldToCameraMatrix;
        public float4x4 ProjectionMatrix;
        public float4x4 CameraToWorldMatrix;
        public float4x4 InverseProjectionMatrix;
        public float3 Position;
        public float OrthographicSize;
        public float Aspect;
        public bool IsOrthographic;
    }

    
    public struct HeroGameObjectReference : IComponentData
    {
        /// <summary>
        /// UnityObjectRef holds the managed Transform reference, which lets this unmanaged
        /// component point at it.
        /// </summary>
        public UnityObjectRef<Transform> Transform;
    }
    
    public struct MagneticConfigSingleton : IComponentData
    {
        /// <summary>
        /// The value is stored squared: a pick radius of 2 units is kept as 4.
        /// </summary>
        public float PickDistanceSq;             // magnetPickDistanceSq
        public int MaxRenderCount;              // Maximum number of items to render per typeID
        public float RenderDiameter;
        public bool EnableMagneticLimit;
    }

    public struct MagneticTypeData : IComponentData
    {
        public int TypeID;
    }

    public struct MagneticDistance : IComponentData
    {
        /// <summary>
        /// Kept squared, like PickDistanceSq, so no square root is needed.
        /// </summary>
        public float SqrDistanceToHero;
    }

    public struct MagneticState : IComponentData
    {
        public bool IsFollowing;
        public bool IsPicked;
    }

    public struct MagneticItem : IComponentData
    {
        public bool IsActive;
    }

    public struct MagneticCommand : IComponentData
    {
        public CommandType Command;

        /// <summary>
        /// Backed by byte to keep the component small; None is the zero default.
        /// </summary>
        public enum CommandType : byte
        {
            None,
            Pick,
            Follow
        }
    }
    
    public struct PushableEntity : IComponentData, IEnableableComponent
    {
        public float3 Impact;
        public bool IsPushing;
    }

    public enum HeroRuntimeExpEventType
    {
        AddExp,
        LevelUp,
        Update
    }
}
