using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Persistent singleton that picks the store product collection and the store operator for the
    /// device platform, as DLCCheckManager does for DLC packs.
    /// </summary>
    public class CommerceManager : MMPersistentSingleton<CommerceManager>
    {
        [SerializeField] private List<CommerceCollection> commerceCollections = new List<CommerceCollection>();
        [SerializeField] private CommerceCollection _currentCollection;

        private ICommerceOperator _commerceOperator;

        public CommerceCollection CurrentCollection => _currentCollection;
        public ICommerceOperator CommerceOperator => _commerceOperator;

        private void Start()
        {
            InitializeAsync().Forget();
        }

        /// <summary>
        /// Does nothing until the device platform is known or when no collection fits it; only
        /// Steam gets the Steam operator, every other platform the local one.
        /// </summary>
        public async UniTask InitializeAsync()
        {
            if (_commerceOperator != null)
                return;
            if (!DevicePlatformTypeManager.HasInstance || !DevicePlatformTypeManager.Instance.IsPlatformInitialized)
                return;

            var platformType = DevicePlatformTypeManager.Instance.DevicePlatformType == DevicePlatformType.Steam
                ? CommercePlatformType.Steam
                : CommercePlatformType.Local;
            _currentCollection = commerceCollections.FirstOrDefault(x => x != null && x.PlatformType == platformType);
            if (_currentCollection == null)
            {
                Dradaria.D.Warn($"현재 플랫폼({platformType})에 맞는 상품 컬렉션이 설정되지 않았습니다.");
                return;
            }

            _commerceOperator = platformType == CommercePlatformType.Steam
                ? new SteamCommerceOperator()
                : new LocalCommerceOperator();
            await _commerceOperator.InitializeAsync(this);
        }
    }
}
