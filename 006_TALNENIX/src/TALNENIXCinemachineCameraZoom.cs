/*
 * Cinemachine field-of-view zoom that widens the view to fit the longest equipped skill range and
 * also handles MMCameraZoomEvent requests. Awake starts at PovMinMax.x and, outside the tutorial
 * scene, stops any zoom when the dungeon is cleared or failed. Update runs only while _isZooming
 * is set: it tweens the FOV over the transition, and in For mode holds the target for _duration
 * before tweening back to the initial FOV. Enemy events only keep a count of boss spawns minus
 * boss kills.
 */
using System.Collections.Generic;
using TALNENIX;
using TALNENIX.Manager;
using TALNENIX.World;
using MoreMountains.Feedbacks;
using MoreMountains.FeedbacksForThirdParty;
using MoreMountains.Tools;
using R3;
using UnityEngine;

public class TALNENIXCinemachineCameraZoom : MMCinemachineZoom
{
    /// <summary>
    /// Lowest and highest field of view, in degrees, for skill-based zoom.
    /// </summary>
    public readonly Vector2 PovMinMax = new Vector2(90, 115);
    public float skillPovTransitionDuration = 10;
    private float _skillZoom;

    /// <summary>
    /// Starts at -1, so the first equipped skill with an asset triggers a zoom; after that only a
    /// longer range does, and the value never shrinks.
    /// </summary>
    private float _maximumSkillRange = -1;
    
    private int _bossCount;
    
    private bool _isZooming;

    public bool _isTutorailScene;

    protected override void Awake()
    {
        _virtualCamera = gameObject.GetComponent<Unity.Cinemachine.CinemachineCamera>();
        // Read before the FOV is set to 90, so restore and the For-mode return use the inspector
        // value.
        _initialFieldOfView = _virtualCamera.Lens.FieldOfView;
        MMCameraZoomEvent.Register(OnCameraZoomEvent);
        _virtualCamera.Lens.FieldOfView = PovMinMax.x;
        _skillZoom = PovMinMax.x;

        // Must be set in the inspector, since Awake reads it before any code could change it; when
        // false, DungeonManager must exist at this point.
        if (_isTutorailScene == false)
        {
            MMSingleton<DungeonManager>.Instance.OnDungeonClear
                .Subscribe(_ =>
                {
                    StopZooming();
                })
                .AddTo(this);

            MMSingleton<DungeonManager>.Instance.OnDungeonFail
                .Subscribe(_ =>
                {
                    StopZooming();
                })
                .AddTo(this);
        }
    }

    protected virtual void OnEnable()
    {
        DungeonEnemyStatusEvent.Register(OnEnemyEvent);
        SkillHandlerUpdateEvent.Register(OnSkillUpdate);
    }

    protected virtual void OnDisable()
    {
        DungeonEnemyStatusEvent.Unregister(OnEnemyEvent);
        SkillHandlerUpdateEvent.Unregister(OnSkillUpdate);
    }

    protected override void Update()
    {
        if (_isZooming is false)
        {
            return;
        }

        // Example: with a 10 s transition and 2.5 s elapsed, a is 0.25 before the ZoomTween curve
        // is applied; LerpUnclamped lets a curve overshoot.
        _elapsedTime = GetTime() - _zoomStartedAt;
        if (_elapsedTime <= _transitionDuration)
        {
            float a = TALNENIXMaths.Remap(_elapsedTime, 0f, _transitionDuration, 0f, 1f);
            _virtualCamera.Lens.FieldOfView =
                Mathf.LerpUnclamped(_startFieldOfView, _targetFieldOfView, ZoomTween.Evaluate(a));
        }
        else
        {
            if (_destinationReached == false)
            {
                _reachedDestinationTimestamp = GetTime();
                _destinationReached = true;
            }

            // Only the outward leg of a For zoom waits _duration and then reverses toward the
            // initial FOV; every other mode, and the return leg, ends zooming here.
            if ((_mode == MMCameraZoomModes.For) && (_direction == 1))
            {
                if (GetTime() - _reachedDestinationTimestamp > _duration)
                {
                    _direction = -1;
                    _zoomStartedAt = GetTime();
                    _startFieldOfView = _targetFieldOfView;
                    _targetFieldOfView = _initialFieldOfView;
                }
            }
            else
            {
                _isZooming = false;
            }
        }
    }

    public virtual void StopZooming()
    {
        _isZooming = false;
    }

    protected virtual void SkillZoom(List<HeroSkill> equipped)
    {
        foreach (var item in equipped)
        {
            if (item.skillSo && _maximumSkillRange < item.Range)
            {
                _maximumSkillRange = item.Range;
                var extension = 99;
                // The range is divided by 99 before being remapped from 1–2 onto 90–115 degrees,
                // so a range of 148.5 gives 1.5.
                var skillValue = _maximumSkillRange / extension;
                _skillZoom = TALNENIXMaths.Remap(skillValue, 1, 2, PovMinMax.x, PovMinMax.y);
                if (_isZooming)
                {
                    _isZooming = false;
                }
            
                // Set mode with no hold, scaled time and no tween override; setting _isZooming
                // afterwards lets Update run the new transition.
                Zoom(MMCameraZoomModes.Set, _skillZoom, skillPovTransitionDuration, 0f, false, false, null);
                _isZooming = true;
            }
        }
    }

    public override void OnCameraZoomEvent(MMCameraZoomModes mode
        , float newFieldOfView
        , float transitionDuration
        , float duration
        , MMChannelData channelData
        , bool useUnscaledTime
        , bool stop = false
        , bool relative = false
        , bool restore = false
        , MMTweenType tweenType = null)
    {
        // Events for other channels are ignored.
        if (!MMChannel.Match(channelData, ChannelMode, Channel, MMChannelDefinition))
        {
            return;
        }
        
        if (stop)
        {
            _isZooming = false;
        }
        else if (restore)
        {
            // Restore writes the initial FOV directly with no tween and leaves _isZooming
            // unchanged.
            _virtualCamera.Lens.FieldOfView = _initialFieldOfView;
        }
        else
        {
            Zoom(mode, newFieldOfView, transitionDuration, duration, useUnscaledTime, relative, tweenType);
            _isZooming = true;
        }
    }

    protected virtual void OnEnemyEvent(DungeonEnemyStatusTypes enemyStatusType, EventOriginType originType)
    {
        // Only boss-origin spawn and kill events change the count.
        if (enemyStatusType is DungeonEnemyStatusTypes.EnemySpawned && originType is EventOriginType.Boss)
        {
            OnBossSpawn();
        }
        else if (enemyStatusType is DungeonEnemyStatusTypes.EnemyKilled && originType is EventOriginType.Boss)
        {
            OnBossKilled();
        }
    }

    protected virtual void OnBossSpawn()
    {
        ++_bossCount;
    }

    protected virtual void OnBossKilled()
    {
        --_bossCount;
    }

    protected virtual void OnSkillUpdate(HeroSkill skill, List<HeroSkill> equipped)
    {
        SkillZoom(equipped);
    }
}
