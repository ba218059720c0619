namespace TALNENIX.Common
{
    /// <summary>
    /// 유물 종류
    /// </summary>
    public enum RelicType
    {
        /// <summary>
        /// 1원 - 동
        /// </summary>
        Penny,

        /// <summary>
        /// 1골드 - 금
        /// </summary>
        OneGoldCoin,

        /// <summary>
        /// 뭔가 열쇠라는데 금인듯..?
        /// </summary>
        BronzeKey,

        /// <summary>
        /// 뭔가 열쇠라는데 은빛..?
        /// </summary>
        SilverKey,

        /// <summary>
        /// 뭔가 열쇠라는데 전설속 바로 그 열쇠인건가..?
        /// </summary>
        GoldenKey,

        /// <summary>
        /// 토끼 가면
        /// </summary>
        RabbitMask,

        /// <summary>
        /// 멧돼지 가면
        /// </summary>
        BoarMask,

        /// <summary>
        /// 구석기 시대 화석 뼈 조각 (?)
        /// </summary>
        OldBones,

        /// <summary>
        /// 진주
        /// </summary>
        Pearl,

        /// <summary>
        /// 흑요석인가 그건 잘 모르겠음
        /// </summary>
        BlackCrystal,

        /// <summary>
        /// 다이아!!!
        /// </summary>
        Diamond,

        /// <summary>
        /// 금붕어!!! 음?
        /// </summary>
        GoldenFish,
    }
}
