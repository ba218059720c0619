// Stand-in for R3.Unity's MonoBehaviourExtensions.AddTo called in its static form: the same as
// AddTo(Component), the subscription is disposed when the behaviour is destroyed.
using System;
using UnityEngine;

namespace R3
{
    public static partial class MonoBehaviourExtensions
    {
        public static T AddTo<T>(T disposable, MonoBehaviour value) where T : IDisposable => UnityObservableExtensions.AddTo(disposable, value);
    }
}
