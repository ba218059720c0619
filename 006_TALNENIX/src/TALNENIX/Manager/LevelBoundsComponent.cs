/*
 * Holds a level's optional 3D and 2D bounds colliders and publishes them. SetupLevelBounds copies
 * the serialized colliders into the public properties, announces their bounds through
 * LevelBoundsEvent and confines the camera to them. DisableBounds and EnableBounds later clear and
 * restore that confiner, and GetBounds reads the published colliders.
 */
using TALNENIX.Events;
using Dradaria;
using Dradaria.Extensions.Wrappers;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class LevelBoundsComponent : MonoBehaviour
    {
        [SerializeField] private Collider _levelBounds;
        [SerializeField] private Collider2D _levelBounds2D;
        
        // 제한 영역
        public Collider BoundsCollider  { get; private set; }
        public Collider2D BoundsCollider2D  { get; private set; }
    
        /// <summary>
        /// True when either collider is assigned. SetupLevelBounds, DisableBounds and EnableBounds
        /// return early when it is false; GetBounds and SetLevelBounds do not check it.
        /// </summary>
        public bool IsUseBounds => _levelBounds != null || _levelBounds2D != null;
        
        /// <summary>
        /// 레벨 경계 설정: 레벨 시작 시 호출
        /// </summary>
        public void SetupLevelBounds()
        {
            if (IsUseBounds == false)
            {
                D.Log("LevelBoundsComponent: Level bounds not used.");
                return;
            }
            BoundsCollider = _levelBounds;
            BoundsCollider2D = _levelBounds2D;
            
            // The 3D collider wins when both are set: the event carries a single bounds value,
            // while the camera receives both colliders.
            LevelBoundsEvent.Trigger(BoundsCollider != null ? BoundsCollider.bounds : BoundsCollider2D.bounds);
            MMCameraEvent.Trigger(MMCameraEventTypes.SetConfiner, null, BoundsCollider, BoundsCollider2D);
        
            D.Log("LevelBoundsComponent: Level bounds set successfully.");
        }
        
        /// <summary>
        /// 레벨 경계 비활성화
        /// </summary>
        public void DisableBounds()
        {
            if (IsUseBounds == false)
            {
                return;
            }
                
            D.Log("LevelBoundsComponent: Disabling level bounds.");
            MMCameraEvent.Trigger(MMCameraEventTypes.SetConfiner, null);
        }
        
        public void EnableBounds()
        {
            if (IsUseBounds == false)
            {
                return;
            }
                
            D.Log("LevelBoundsComponent: Enabling level bounds.");
            // Restores the colliders stored by the last SetupLevelBounds, which are null if setup
            // has not run yet.
            MMCameraEvent.Trigger(MMCameraEventTypes.SetConfiner, null, BoundsCollider, BoundsCollider2D);
        }

        public Bounds GetBounds()
        {
            // Before SetupLevelBounds runs, both properties are null and a 1x1x1 box at the origin
            // is returned.
            if (BoundsCollider == null && BoundsCollider2D == null)
            {
                return new Bounds(Vector3.zero, Vector3.one);
            }
            return BoundsCollider != null ? BoundsCollider.bounds : BoundsCollider2D.bounds;
        }
        
        /// <summary>
        /// 런타임에 레벨 경계 변경
        /// </summary>
        public void SetLevelBounds(Collider bounds, Collider2D bounds2D)
        {
            // Only the serialized fields change. The published properties, the camera and
            // GetBounds keep the old colliders until SetupLevelBounds runs again.
            _levelBounds = bounds;
            _levelBounds2D = bounds2D;
        }
    }
}
