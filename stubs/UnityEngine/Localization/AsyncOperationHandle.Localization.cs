// Stand-in for Unity's ResourceManagement AsyncOperationHandle<T>, only as LocalizationSettings'
// InitializationOperation uses it: the operation is always done, and a Completed handler runs at once.
using System;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public partial struct AsyncOperationHandle<TObject>
    {
        public bool IsDone => true;

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add => value?.Invoke(this);
            remove { }
        }
    }
}
