namespace TALNENIX.UI
{
    /// <summary>
    /// Serializable so the bar kind is stored on assets.
    /// </summary>
    [System.Serializable]
    public enum HotBarType
    {
        None,
        VillageTop,
        VillageBottom,
    }
}
