namespace TALNENIX.Common
{
    /// <summary>
    /// 모험 모드 맵 형태
    /// </summary>
    public enum AdventureModeMapType
    {
        /// <summary>
        /// 일반 몬스터
        /// </summary>
        Normal,

        /// <summary>
        /// 강화된 몬스터?
        /// </summary>
        Elite,

        /// <summary>
        /// 보스
        /// </summary>
        Boss,

        /// <summary>
        /// 휴식
        /// </summary>
        Rest,

        /// <summary>
        /// 상점
        /// </summary>
        Shop,

        /// <summary>
        /// ??? 무슨 유물?
        /// </summary>
        Relic,

        /// <summary>
        /// 저주 받은 
        /// </summary>
        Curse,

        /// <summary>
        /// 지도상 획득 가능한 재화 (카드, 스킬, 드랍 아이템 등등...)
        /// </summary>
        TakeResource,
    }
}
