namespace Midalio
{
    /// <summary>
    /// Four parameter kinds; Int is zero and the default.
    /// </summary>
    public enum ControllerParameterType
    {
        Int, Float, Bool, Trigger
    }
}
