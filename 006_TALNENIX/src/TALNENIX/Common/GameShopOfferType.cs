namespace TALNENIX.Common
{
    /// <summary>
    /// 게임샵 아이템의 타입 값입니다. 상점 에디터 툴에서 아이템 타입 별로 구글 시트의 편집 프롬프트를 나타냅니다.
    /// </summary>
    public enum GameShopOfferType
    {
        /// <summary>
        /// 정의되지 않은 아이템의 기본 값입니다.
        /// </summary>
        None,

        /// <summary>
        /// 재화를 판매하는 페이지 입니다.
        /// </summary>
        Currency,

        /// <summary>
        /// 장비를 판매하는 기본 값입니다.
        /// </summary>
        Equipment,

        /// <summary>
        /// 아티펙트를 판매하는 기본 값입니다.
        /// </summary>
        Artifact,

        /// <summary>
        /// 게임설정 값을 변경합니다
        /// </summary>
        UIOnOffVariable,

        /// <summary>
        /// 덤으로 주는 재생(?)
        /// </summary>
        AutoRecovery,
    }
}
