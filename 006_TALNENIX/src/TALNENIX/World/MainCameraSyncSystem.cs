/*
 * Copies Camera.main's matrices, position and projection settings into a MainCameraData singleton
 * each initialization frame while DungeonECSTag exists, creating that singleton on first use.
 */
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;

namespace TALNENIX.World
{
    /// <summary>
    /// Syncs Unity's main camera matrices and geometry into an ECS singleton every frame.
    /// </summary>
    [UpdateInGroup(typeof(InitializationSystemGroup))]
    public partial class MainCameraSyncSystem : SystemBase
    {
        protected override void OnCreate()
        {
            RequireForUpdate<DungeonECSTag>();
        }

        protected override void OnUpdate()
        {
            var cam = Camera.main;
            // Without a main camera the frame is skipped and the last written values stay in
            // place.
            if (cam == null) return;

            if (!SystemAPI.HasSingleton<MainCameraData>())
            {
                EntityManager.CreateEntity(typeof(MainCameraData));
            }

            var cameraData = new MainCameraData
            {
                WorldToCameraMatrix = cam.worldToCameraMatrix,
                ProjectionMatrix = cam.projectionMatrix,
                CameraToWorldMatrix = cam.cameraToWorldMatrix,
                InverseProjectionMatrix = math.inverse(cam.projectionMatrix),
                Position = cam.transform.position,

                OrthographicSize = cam.orthographicSize,
                Aspect = cam.aspect,
                IsOrthographic = cam.orthographic
            };

            // The entity created above guarantees the singleton exists on the first frame this
            // runs.
            SystemAPI.SetSingleton(cameraData);
        }
    }
}
