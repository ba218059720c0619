namespace TALNENIX.Common
{
    /// <summary>
    /// Hide applies outside the tutorial, NotValid within it.
    /// </summary>
    public enum HeroSelectState
    {
        Valid,      // 화면에 띄워짐
        Selected,    // 선택됨
        NotValid,   // 화면에 띄워지지 않음 / 아직 던전 맵에 등장하지 않음. (튜토리얼용)
        Hide        // 선택된 레어리티 보다 초과되어 보이지 않음 (튜토리얼 제외)
    }
}
