namespace TALNENIX.Common
{
    /// <summary>
    /// 페이지 종류. Enum 값들은 절대 추가/제거/순서변경 하지 마세요. 에셋 호환성에 문제가 생깁니다.
    /// </summary>
    public enum PageType
    {
        /// <summary>
        /// Values between entries are pinned or skipped on purpose: BattleLobbyPage is 2, then 7,
        /// then 9 onward. Serialized assets reference these numbers.
        /// </summary>
        None = 0,
        /// <summary>
        /// 지하 세계 상점
        /// </summary>
        WduShopPage,

        /// <summary>
        /// 전투 모드 로비
        /// 전투 모드 종류 선택 (스토리 던전 선택, 튜토리얼 던전 선택, 무한 던전 선택, 모험 모드 입장 등등...)
        /// </summary>
        BattleLobbyPage,
        AdventureModeEventShopPage = 7,

        /// <summary>
        /// 스테이지 레벨 선택
        /// </summary>
        BattleModeSelectPage = 9,
        /// <summary>
        /// Entries from here count up from 9 without gaps, so inserting one would shift every later
        /// value.
        /// </summary>
        VillageMenuPage,
        DungeonMenuPage,
        IntroMenuPage,
        /// <summary>
        /// 상점 아이템 페이지
        /// </summary>
        ShopPage,
        ContractPage,
        EquipmentEnhancePage,
        EquipmentMixPage,
        EquipmentShredPage,
        InfinityModeEntryPage,
        /// <summary>
        /// Add new pages only after this entry.
        /// </summary>
        BattleLobbyPage_DLC_1,
    }
}
