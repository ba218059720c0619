// Stand-in for MoreMountains.Tools components the project uses or derives from: MMFollowTarget
// (copies its target's position), MMPath (path points relative to the start position, walked by
// an enumerator in the current direction), MMHealthBar and MMProgressBar (bar values held as
// data; nothing drawn), and channels (MMChannel, MMChannelData, MMChannelModes).
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Tools
{
    public partial class MMFollowTarget : MonoBehaviour
    {
        public Transform Target;
        public bool FollowPosition = true;
        public bool InterpolatePosition;
        public float FollowPositionSpeed = 10f;
        public bool FollowRotation;
        public bool FollowScale;

        protected virtual void LateUpdate()
        {
            if (Target == null) return;
            if (FollowPosition)
                transform.position = InterpolatePosition
                    ? Vector3.MoveTowards(transform.position, Target.position, FollowPositionSpeed * Time.deltaTime)
                    : Target.position;
            if (FollowRotation) transform.rotation = Target.rotation;
            if (FollowScale) transform.localScale = Target.localScale;
        }
    }

    [System.Serializable]
    public partial class MMPathMovementElement
    {
        public Vector3 PathElementPosition;
        public float Delay;
    }

    public partial class MMPath : MonoBehaviour
    {
        public List<MMPathMovementElement> PathElements = new List<MMPathMovementElement>();
        public float MinDistanceToGoal = 0.1f;

        public int Direction { get; protected set; } = 1;

        [System.NonSerialized] protected IEnumerator<Vector3> _currentPoint;
        protected Vector3 _originalTransformPosition;
        protected Vector3 _previousPoint;
        protected Vector3 _finalPosition;
        protected bool _endReached;
        protected int _currentIndex;

        protected virtual void Awake() => Initialization();

        public virtual void Initialization()
        {
            _originalTransformPosition = transform.position;
            _endReached = false;
            _currentPoint = GetPathEnumerator();
            _currentPoint.MoveNext();
        }

        protected virtual void Update()
        {
            if (PathElements == null || PathElements.Count < 1 || _currentPoint == null) return;
            ComputePath();
        }

        /// <summary>Moves on to the next point once this object is within MinDistanceToGoal of the current one.</summary>
        protected virtual void ComputePath()
        {
            _finalPosition = _originalTransformPosition + _currentPoint.Current;
            if ((transform.position - _finalPosition).magnitude < MinDistanceToGoal)
            {
                _previousPoint = _currentPoint.Current;
                _currentPoint.MoveNext();
            }
        }

        /// <summary>Yields the points relative to the start position, endlessly, in the current direction;
        /// passing the last point in that direction marks the end as reached.</summary>
        public virtual IEnumerator<Vector3> GetPathEnumerator()
        {
            if (PathElements == null || PathElements.Count < 1) yield break;
            _currentIndex = Direction > 0 ? 0 : PathElements.Count - 1;
            while (true)
            {
                yield return PathElements[_currentIndex].PathElementPosition;
                if (PathElements.Count <= 1) continue;
                int next = _currentIndex + Direction;
                // Passing either end always wraps to the first point in the current direction;
                // unlike the library's MMPath, this stub has no cycle option for going back and
                // forth or stopping once.
                if (next < 0 || next >= PathElements.Count)
                {
                    _endReached = true;
                    next = Direction > 0 ? 0 : PathElements.Count - 1;
                }
                _currentIndex = next;
            }
        }

        public virtual int CurrentIndex() => _currentIndex;

        public virtual Vector3 CurrentPoint() => _originalTransformPosition + (_currentPoint != null ? _currentPoint.Current : Vector3.zero);

        public virtual void ChangeDirection()
        {
            Direction = -Direction;
            _endReached = false;
        }
    }

    public partial class MMHealthBar : MonoBehaviour
    {
        public bool AlwaysVisible = true;

        public float CurrentHealth { get; protected set; }
        public float MinHealth { get; protected set; }
        public float MaxHealth { get; protected set; } = 1f;
        public bool BarVisible { get; protected set; } = true;

        protected virtual void Update()
        {
            if (AlwaysVisible) ShowBar(true);
        }

        public virtual void ShowBar(bool state) => BarVisible = state;

        public virtual void UpdateBar(float currentHealth, float minHealth, float maxHealth, bool show)
        {
            CurrentHealth = currentHealth;
            MinHealth = minHealth;
            MaxHealth = maxHealth;
            if (show || AlwaysVisible) ShowBar(true);
        }
    }

    public partial class MMProgressBar : MonoBehaviour
    {
        public float BarProgress { get; protected set; }

        /// <summary>
        /// Sets the value at once, as SetBar01 does; the library's version animates the bar towards
        /// the new value instead.
        /// </summary>
        public virtual void UpdateBar01(float normalizedValue) => BarProgress = Mathf.Clamp01(normalizedValue);

        public virtual void SetBar01(float normalizedValue) => BarProgress = Mathf.Clamp01(normalizedValue);
    }

    public enum MMChannelModes { Int, MMChannel }

    public partial class MMChannel : ScriptableObject
    {
        /// <summary>True when the data is absent or names the same channel (number or asset, per the mode).</summary>
        public static bool Match(MMChannelData dataA, MMChannelModes modeB, int channelB, MMChannel channelDefinitionB)
        {
            if (dataA == null) return true;
            if (dataA.MMChannelMode != modeB) return false;
            return modeB == MMChannelModes.Int ? dataA.Channel == channelB : dataA.MMChannelDefinition == channelDefinitionB;
        }
    }

    public partial class MMChannelData
    {
        public MMChannelModes MMChannelMode;
        public int Channel;
        public MMChannel MMChannelDefinition;

        public MMChannelData(MMChannelModes mode, int channel, MMChannel channelDefinition)
        {
            MMChannelMode = mode;
            Channel = channel;
            MMChannelDefinition = channelDefinition;
        }
    }
}
