namespace TALNENIX.Common
{
    /// <summary>
    /// 모험 모드 맵 테이블 자체 타입
    /// </summary>
    public enum AdventureModeMapTableType
    {
        /// <summary>
        /// 첫번째 테이블
        /// </summary>
        Start,

        /// <summary>
        /// 중간 테이블
        /// </summary>
        Normal,

        /// <summary>
        /// 마지막 테이블
        /// </summary>
        End,
    }
}
