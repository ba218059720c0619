namespace TALNENIX.Common
{
    /// <summary>
    /// 상용화 아이템 상품 타입
    /// </summary>
    public enum CommerceProductType
    {
        /// <summary>
        /// 일회성 구매 (영구 보유)
        /// </summary>
        OneTimePurchase,

        /// <summary>
        /// 소모품 (여러 번 구매 가능, 사용 시 소멸)
        /// </summary>
        Consumable,

        /// <summary>
        /// 구독 서비스 (정기 결제)
        /// </summary>
        Subscription
    }
}
