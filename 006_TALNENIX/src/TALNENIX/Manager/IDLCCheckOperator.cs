using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace TALNENIX.Manager
{
    /// <summary>
    /// DLC 소유권 확인 시스템 오퍼레이터 인터페이스
    /// </summary>
    public interface IDLCCheckOperator
    {
        /// <summary>
        /// DLC 체크 시스템 초기화
        /// </summary>
        void Initialize(DLCCheckManager container);

        /// <summary>
        /// 여러 DLC 소유 확인 (성능 최적화)
        /// </summary>
        /// <param name="skuIds">확인할 DLC SKU ID 목록</param>
        /// <returns>DLC ID를 키로 소유 여부를 값으로 하는 Dictionary</returns>
        UniTask<Dictionary<string, bool>> CheckMultipleDLCsAsync(List<string> skuIds);
    }
}
