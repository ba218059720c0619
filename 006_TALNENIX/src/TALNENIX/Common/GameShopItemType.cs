namespace TALNENIX.Common
{
    /// <summary>
    /// 게임샵의 아이템 목록 탭을 구분하기 위한 enum
    /// </summary>
    public enum GameShopItemType
    {
        /// <summary>
        /// Normal is currently the only tab.
        /// </summary>
        Normal,
    }
}
