namespace TALNENIX.Common
{
    /// <summary>
    /// DLC 소유권 확인을 위한 플랫폼 구분 타입입니다.
    /// </summary>
    public enum DLCPlatformType
    {
        /// <summary>
        /// 미지정 (기본값)
        /// </summary>
        None,

        /// <summary>
        /// PlayStation 5 DLC
        /// </summary>
        PS5,

        /// <summary>
        /// PlayStation 4 DLC
        /// </summary>
        PS4,

        /// <summary>
        /// Xbox DLC
        /// </summary>
        Xbox,

        /// <summary>
        /// Nintendo Switch DLC
        /// </summary>
        Nintendo,

        /// <summary>
        /// Steam DLC
        /// </summary>
        Steam,
        /// <summary>
        /// iOS and Android have no doc comments of their own; like the others they name the
        /// platform an ownership check runs against.
        /// </summary>
        iOS,
        Android,

        /// <summary>
        /// 로컬 환경 테스트용 DLC
        /// </summary>
        Local
    }
}
