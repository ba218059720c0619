/*
 * Path that tracks a target object rather than its own movement. Setting a target starts the path
 * at the point nearest that target. Each ComputePath advances to the next point once the target
 * comes within MinDistanceToGoal of the current one. _finalPosition always follows the target
 * itself, and EndReached exposes the end flag that UpdateStartingPoint sets.
 */
using UnityEngine;
using Dradaria;
using MoreMountains.Tools;

namespace TALNENIX.World
{
    public class FollowPath : MMPath
    {
        [SerializeField] protected GameObject _target;

        public bool EndReached => _endReached;

        public override void Initialization()
        {
            base.Initialization();
            // Runs after base setup so _originalTransformPosition and PathElements are ready;
            // without a target it only logs.
            UpdateStartingPoint();
        }

        public virtual void SetTarget(GameObject target)
        {
            _target = target;
            if (_target != null)
            {
                UpdateStartingPoint();
            }
        }

        protected virtual void UpdateStartingPoint()
        {
            // The enumerator stays as it was in this case.
            if (PathElements == null || PathElements.Count < 1 || !_target)
            {
                D.LogWarning("FollowPath: No path elements or target set. Skipping update.");
                return;
            }

            Vector3 currentPosition = _target.transform.position;
            float minDistance = float.MaxValue;
            int closestIndex = 0;

            for (int i = 0; i < PathElements.Count; ++i)
            {
                // Path points are stored relative to _originalTransformPosition; on equal
                // distances the earliest index wins.
                Vector3 pointPosition = _originalTransformPosition + PathElements[i].PathElementPosition;
                float distance = (currentPosition - pointPosition).magnitude;

                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestIndex = i;
                }
            }

            // Reset the path enumerator to start from the beginning
            _currentPoint = GetPathEnumerator();

            // Advance the enumerator to the closest point
            for (int i = 0; i <= closestIndex; ++i)
            {
                // The loop runs closestIndex + 1 times: for index 2 it calls MoveNext three times.
                _currentPoint.MoveNext();
            }

            D.Log($"FollowPath: Starting from closest point index {closestIndex} (distance: {minDistance})");

            // The end is reached when the closest point is the last one
            _endReached = closestIndex >= PathElements.Count - 1;
        }

        protected override void ComputePath()
        {
            if (!_target)
            {
                return;
            }

            Vector3 currentPosition = transform.position;
            Vector3 targetPosition = _target.transform.position;
            Vector3 relativePoint = _originalTransformPosition + _currentPoint.Current;

            // Progress depends on where the target is, not on where this object is.
            if ((targetPosition - relativePoint).magnitude < MinDistanceToGoal)
            {
                _previousPoint = _currentPoint.Current;
                _currentPoint.MoveNext();
            }

            // The goal is the target itself, whatever point is current.
            _finalPosition = targetPosition;
        }
    }
}
