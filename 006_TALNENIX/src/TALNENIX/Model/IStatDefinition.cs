namespace TALNENIX.Model
{
    /// <summary>
    /// 스탯 강화 종류
    /// </summary>
    public interface IStatDefinition
    {
        /// <summary>
        /// 강화스탯 종류 및 강화값 (성장값이 0이면 스탯 강화가 일어나지 않음)
        /// </summary>
        StatValueSelector Value { get; }

        /// <summary>
        /// Guid 와 별개로 완전 식별을 위해 사용할 스탯의 Id 값
        /// </summary>
        string Id { get; }

        /// <summary>
        /// 해당 스탯의 최대값이 존재하는지 여부
        /// </summary>
        bool HasMaxValue { get; }

        /// <summary>
        /// 스탯의 최대값 (치도 데미지 등등...)
        /// </summary>
        float MaxValue { get; }
    }
}
