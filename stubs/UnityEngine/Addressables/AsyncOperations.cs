// Stand-in for UnityEngine.ResourceManagement.AsyncOperations: the project only imports the
// namespace; the operation status exists as a plain enum.
namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }
}
