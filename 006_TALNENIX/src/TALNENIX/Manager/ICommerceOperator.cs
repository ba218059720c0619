using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace TALNENIX.Manager
{
    /// <summary>
    /// 상용화 시스템 오퍼레이터 인터페이스
    /// </summary>
    public interface ICommerceOperator
    {
        /// <summary>
        /// 상용화 시스템 초기화
        /// </summary>
        UniTask InitializeAsync(CommerceManager container);

        /// <summary>
        /// 아이템 구매
        /// </summary>
        UniTask<bool> PurchaseItemAsync(string productId);

        /// <summary>
        /// 아이템 보유 확인
        /// </summary>
        UniTask<bool> IsItemOwnedAsync(string productId);

        /// <summary>
        /// 여러 아이템 보유 확인 (성능 최적화)
        /// </summary>
        UniTask<Dictionary<string, bool>> CheckMultipleItemsAsync(List<string> productIds);

        /// <summary>
        /// 상품 구매 페이지로 이동 (DLC 미소유 시 상점 리다이렉션)
        /// </summary>
        UniTask<bool> RedirectToProductAsync(string productId);
    }
}
