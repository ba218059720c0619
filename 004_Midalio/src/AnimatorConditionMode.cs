namespace Midalio
{
    /// <summary>
    /// Members carry explicit numbers, so integer casts map by those values.
    /// </summary>
    public enum AnimatorConditionMode
    {
        If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7
    }
}
