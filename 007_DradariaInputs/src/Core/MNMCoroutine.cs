using System.Collections;
using UnityEngine;

namespace Dradaria
{
    /// <summary>
    /// A coroutine handle: Start runs the routine on its owner MonoBehaviour, Stop stops it.
    /// </summary>
    public class MNMCoroutine
    {
        private readonly IEnumerator _routine;
        private readonly MonoBehaviour _owner;
        private Coroutine _coroutine;

        public MNMCoroutine(IEnumerator routine, MonoBehaviour owner)
        {
            _routine = routine;
            _owner = owner;
        }

        /// <summary>Does nothing once started, or without a live owner.</summary>
        public void Start()
        {
            if (_coroutine != null || _owner == null || _routine == null) return;
            _coroutine = _owner.StartCoroutine(_routine);
        }

        public void Stop()
        {
            if (_coroutine != null && _owner != null) _owner.StopCoroutine(_coroutine);
            _coroutine = null;
        }
    }

    public static class MNMCoroutineExtensions
    {
        public static MNMCoroutine ToCoroutine(this IEnumerator routine, MonoBehaviour owner) => new MNMCoroutine(routine, owner);
    }
}
