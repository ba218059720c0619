using System.Collections.Generic;

namespace TALNENIX.Model
{
    /// <summary>
    /// Definitions grow with level. Overrides are applied at calculation time without growth, e.g.
    /// max health 300 + 100.
    /// </summary>
    public interface IStatContainer
    {
        /// <summary>
        /// 스탯 정의 - 종류와 성장값 (AttackPower - 32 + 5)
        /// </summary>
        public List<IStatDefinition> Definitions { get; }
        /// <summary>
        /// 성장시키지 않고 계산시 덧셈하거나 특정값에 배율로 계산시키고 싶을 때
        /// 예) 폭발 범위 - 2.5 * 2boom (25% 만큼 증가)
        /// 예) 최대 체력 - 300 + 100
        /// </summary>
        public List<StatValueSelector> Overrides { get; }
    }
}
