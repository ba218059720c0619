namespace TALNENIX.Common
{
    /// <summary>
    /// 상용화 전략 또는 결제 시스템을 위한 플랫폼 구분 타입입니다.
    /// </summary>
    public enum CommercePlatformType
    {
        /// <summary>
        /// 미지정 (기본값)
        /// </summary>
        None,

        /// <summary>
        /// Steam 상용화 전략
        /// </summary>
        Steam,

        /// <summary>
        /// PS5 상용화 전략
        /// </summary>
        PS5,

        /// <summary>
        /// PS4 상용화 전략
        /// </summary>
        PS4,

        /// <summary>
        /// 모바일 상용화 전략 (Android, iOS)
        /// </summary>
        Mobile,

        /// <summary>
        /// 로컬 환경 테스트용 상용화 전략
        /// </summary>
        Local
    }
}
