/*
 * Clear and Dispose have empty bodies, so this buffer holds nothing.
 */
using Unity.Mathematics;

namespace ProjectDawn.Navigation
{
    public struct GizmosCommandBuffer : System.IDisposable
    {
        public void Clear()
        {
        }

        public void Dispose()
        {
        }
    }
}
