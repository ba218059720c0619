/*
 * Arithmetic operator choices Add, Subtract, Multiply, MultiplyAdd and Divide, valued 0 to 4.
 */
namespace TALNENIX.Common
{
    public enum OperatorType
    {
        Add, Subtract, Multiply, MultiplyAdd, Divide
    }
}
