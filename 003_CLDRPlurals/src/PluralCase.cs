namespace CLDRPlurals
{
    /// <summary>
    /// The CLDR plural categories that the rules in <see cref="NumberPlurals"/> return.
    /// </summary>
    public enum PluralCase
    {
        Zero,
        One,
        Two,
        Few,
        Many,
        Other
    }
}
