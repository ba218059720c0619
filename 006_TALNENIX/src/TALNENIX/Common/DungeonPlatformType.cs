namespace TALNENIX.Common
{
    /// <summary>
    /// 던전 결제 시스템을 위한 플랫폼 구분 타입입니다.
    /// </summary>
    public enum DungeonPlatformType
    {
        /// <summary>
        /// Android/iOS 공용 (기본값).
        /// 별도 ProductID, 결제 시스템 사용 (예: Google Play Billing, Apple IAP)
        /// </summary>    
        Default,

        /// <summary>
        /// PlayStation 5.
        /// 별도 ProductID, PS Store 결제 시스템 사용
        /// </summary>
        PS5,

        /// <summary>
        /// PlayStation 4.
        /// 별도 ProductID, PS Store 결제 시스템 사용
        /// </summary>
        PS4,

        /// <summary>
        /// Steam 플랫폼.
        /// 별도 ProductID, Steamworks InApp Purchase API 사용
        /// </summary>
        Steam,

        /// <summary>
        /// iOS 전용.
        /// Default ProductID 공유, Apple App Store IAP 사용
        /// </summary>
        IOS,

        /// <summary>
        /// Android 전용.
        /// Default ProductID 공유, Google Play Billing 사용
        /// </summary>
        Android,

        /// <summary>
        /// Nintendo Switch.
        /// 별도 ProductID, Nintendo eShop 결제 시스템 사용
        /// </summary>
        Switch,
    }
}
