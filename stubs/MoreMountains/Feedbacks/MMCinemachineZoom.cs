// Stand-in for MoreMountains.FeedbacksForThirdParty.MMCinemachineZoom: listens to camera zoom
// events on its channel and moves its Cinemachine camera's field of view towards the target over
// the transition (for a set duration, then back, in the For mode).
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using Unity.Cinemachine;
using UnityEngine;

namespace MoreMountains.FeedbacksForThirdParty
{
    public partial class MMCinemachineZoom : MonoBehaviour
    {
        public MMChannelModes ChannelMode = MMChannelModes.Int;
        public int Channel;
        public MMChannel MMChannelDefinition;
        public MMTweenType ZoomTween = new MMTweenType(MMTween.MMTweenCurve.EaseInOutCubic);

        [System.NonSerialized] protected CinemachineCamera _virtualCamera;
        [System.NonSerialized] protected float _initialFieldOfView;
        [System.NonSerialized] protected MMCameraZoomModes _mode;
        [System.NonSerialized] protected float _startFieldOfView;
        [System.NonSerialized] protected float _targetFieldOfView;
        [System.NonSerialized] protected float _transitionDuration;
        [System.NonSerialized] protected float _duration;
        [System.NonSerialized] protected float _elapsedTime;
        [System.NonSerialized] protected float _zoomStartedAt;
        [System.NonSerialized] protected float _reachedDestinationTimestamp;
        [System.NonSerialized] protected bool _destinationReached;
        [System.NonSerialized] protected bool _zooming;
        [System.NonSerialized] protected bool _useUnscaledTime;
        [System.NonSerialized] protected int _direction = 1;

        protected virtual void Awake()
        {
            _virtualCamera = GetComponent<CinemachineCamera>();
            _initialFieldOfView = _virtualCamera.Lens.FieldOfView;
            // The handler is registered once here and never unregistered; the real component
            // registers in OnEnable and unregisters in OnDisable.
            MMCameraZoomEvent.Register(OnCameraZoomEvent);
        }

        protected virtual float GetTime() => _useUnscaledTime ? Time.unscaledTime : Time.time;

        protected virtual void Update()
        {
            if (!_zooming) return;
            _elapsedTime = GetTime() - _zoomStartedAt;
            if (_elapsedTime <= _transitionDuration)
            {
                float t = _transitionDuration > 0f ? _elapsedTime / _transitionDuration : 1f;
                _virtualCamera.Lens.FieldOfView = Mathf.LerpUnclamped(_startFieldOfView, _targetFieldOfView, ZoomTween.Evaluate(t));
                return;
            }
            _virtualCamera.Lens.FieldOfView = _targetFieldOfView;
            if (!_destinationReached)
            {
                _reachedDestinationTimestamp = GetTime();
                _destinationReached = true;
            }
            if (_mode == MMCameraZoomModes.For && _direction == 1)
            {
                if (GetTime() - _reachedDestinationTimestamp > _duration)
                {
                    _direction = -1;
                    _zoomStartedAt = GetTime();
                    _startFieldOfView = _targetFieldOfView;
                    _targetFieldOfView = _initialFieldOfView;
                    _destinationReached = false;
                }
            }
            else _zooming = false;
        }

        public virtual void Zoom(MMCameraZoomModes mode, float newFieldOfView, float transitionDuration, float duration, bool useUnscaledTime, bool relative = false, MMTweenType tweenType = null)
        {
            if (tweenType != null) ZoomTween = tweenType;
            _useUnscaledTime = useUnscaledTime;
            _mode = mode;
            _startFieldOfView = _virtualCamera.Lens.FieldOfView;
            _targetFieldOfView = relative ? _startFieldOfView + newFieldOfView : newFieldOfView;
            _transitionDuration = transitionDuration;
            _duration = duration;
            _direction = 1;
            _zoomStartedAt = GetTime();
            _destinationReached = false;
            _zooming = true;
        }

        public virtual void OnCameraZoomEvent(MMCameraZoomModes mode, float newFieldOfView, float transitionDuration, float duration, MMChannelData channelData,
            bool useUnscaledTime = false, bool stop = false, bool relative = false, bool restore = false, MMTweenType tweenType = null)
        {
            if (!MMChannel.Match(channelData, ChannelMode, Channel, MMChannelDefinition)) return;
            if (stop) _zooming = false;
            else if (restore) _virtualCamera.Lens.FieldOfView = _initialFieldOfView;
            else Zoom(mode, newFieldOfView, transitionDuration, duration, useUnscaledTime, relative, tweenType);
        }
    }
}
