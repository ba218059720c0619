/*
 * Generic callback interface whose Invoke receives one value of type T.
 */
namespace TALNENIX.Common
{
    public interface ICGSInputInvoker<T>
    {
        void Invoke(T value);
    }
}
