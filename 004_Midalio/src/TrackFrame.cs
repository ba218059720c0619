namespace Midalio
{
    /// <summary>
    /// Two-valued choice, First or Last; First is zero and the default.
    /// </summary>
    public enum TrackFrame
    {
        First, Last
    }
}
