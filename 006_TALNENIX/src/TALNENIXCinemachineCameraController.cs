/*
 * Extends the TopDownEngine Cinemachine controller so the virtual camera can switch its follow
 * target at once or glide to it with a DOTween move before attaching. Awake registers with
 * TALNENIXCinemachineCameraManager, and while enabled the controller listens for boss spawns,
 * parking the camera on defaultTarget at the current view center. StopFollowing goes back to the
 * hero or to _prevTarget, both remembered by the last StartFollowing or MoveTo, and falls back to
 * the base behaviour only when nothing ends up followed or moving.
 */
using TALNENIX.Manager;
using DG.Tweening;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

public class TALNENIXCinemachineCameraController : CinemachineCameraController
{
    /// <summary>
    /// Static, so every controller shares one cached camera; it is fetched again from Camera.main
    /// when missing or inactive.
    /// </summary>
    protected static Camera _mainCam;
    public Camera mainCam
    {
        get
        {
            if (_mainCam == null || _mainCam.isActiveAndEnabled is false)
            {
                _mainCam = Camera.main;
            }

            return _mainCam;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        MMSingleton<TALNENIXCinemachineCameraManager>.Instance.AddController(this);
    }

    public int id = default;

    public Transform defaultTarget;
    
    protected float _prevMoveDuration = default;
    protected Transform _prevTarget = default;
    private Tween _moveRoutine = default;

    public virtual void StartFollowing(Transform target, float moveDuration = 0f)
    {
        if (target == null)
        {
            return;
        }

        // Complete jumps a running move to its end and fires its OnComplete, so the old target is
        // attached before the new one replaces it.
        if (_moveRoutine is not null)
        {
            _moveRoutine.Complete();
            _moveRoutine = null;
        }

        _prevMoveDuration = moveDuration;
        
        // A zero or negative duration remembers the current target and switches at once, with no
        // tween.
        if (moveDuration <= 0f)
        {
            _prevTarget = _virtualCamera.Follow;
            _virtualCamera.Follow = target;
        }
        else
        {
            _moveRoutine = MoveTo(target, moveDuration);
        }
    }

    public override void StopFollowing()
    {
        if (FollowsAPlayer)
        {
            StartFollowingHero(_prevMoveDuration);
        }
        else
        {
            StartFollowing(_prevTarget);
        }

        // The base StopFollowing runs only when no target was attached and no move is playing, for
        // example when _prevTarget was null.
        var isFollowNotnull = _virtualCamera.Follow != null;
        var isNotEnded = _moveRoutine is not null && _moveRoutine.IsPlaying();
        if (isFollowNotnull is false && isNotEnded is false)
        {
            base.StopFollowing();
        }
    }

    public virtual void StartFollowingHero()
    {
        FollowsPlayer = true;
        if (TargetCharacter)
        {
            StartFollowing(TargetCharacter.transform);
        }
    }

    /// <summary>
    /// Non-positive durations take the instant overload.
    /// </summary>
    public virtual void StartFollowingHero(float moveDuration)
    {
        if (moveDuration <= 0f)
        {
            StartFollowingHero();
            return;
        }
        
        FollowsPlayer = true;
        if (TargetCharacter)
        {
            StartFollowing(TargetCharacter.transform, moveDuration);
        }
        
    }

    public virtual void StopFollowingHero()
    {
        FollowsPlayer = false;
        _virtualCamera.Follow = null;
    }

    public virtual Tween MoveTo(Transform target, float moveDuration)
    {
        _prevTarget = _virtualCamera.Follow;
        // Follow is cleared during the tween so Cinemachine does not pull the camera away;
        // OnComplete attaches the target and snaps the camera to dest.
        _virtualCamera.Follow = null;
        // The camera keeps its own z, so only x and y move toward the target.
        var dest = new Vector3(target.transform.position.x, target.transform.position.y, _virtualCamera.transform.position.z);
        return _virtualCamera.transform.DOMove(dest, moveDuration, false)
            .OnComplete(() =>
            {
                _virtualCamera.Follow = target;
                _virtualCamera.ForceCameraPosition(dest, _virtualCamera.transform.rotation);
            });
    }

    protected virtual void OnBossSpawn(DungeonEnemyStatusTypes enemyStatusType, EventOriginType originType)
    {
        if (enemyStatusType is DungeonEnemyStatusTypes.EnemySpawned && originType is EventOriginType.Boss)
        {
            // Viewport (0.5, 0.5) is the screen center; the distance is the negated virtual camera
            // z, so a camera at z -10 places defaultTarget 10 units in front of the main camera.
            defaultTarget.position = mainCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, -_virtualCamera.transform.position.z));
            _virtualCamera.Follow = defaultTarget;
        }
        
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        DungeonEnemyStatusEvent.Register(OnBossSpawn);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        DungeonEnemyStatusEvent.Unregister(OnBossSpawn);
    }
}
