using TALNENIX.Common;
using Welnoria.Techtree;
using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.Model
{
    /// <summary>
    /// 인벤토리 아이템에 공통적으로 등장하는 데이터 및 함수들을 정의합니다.
    /// </summary>
    public interface IInventoryItemData
    {
        #region 공통 속성

        /// <summary>
        /// 이 아이템의 현재 레벨을 반환합니다.
        /// </summary>
        public int GetLevel();

        /// <summary>
        /// 이 아이템의 레벨이 최대 레벨인지 반환합니다.
        /// </summary>
        public bool IsMaxLevel();

        /// <summary>
        /// 이 아이템의 최대 레벨을 반환합니다.
        /// </summary>
        public int GetMaxLevel();

        /// <summary>
        /// 이 아이템의 레어리티 종류를 반환합니다.
        /// </summary>
        public RarityType GetRarity();

        /// <summary>
        /// 이 아이템의 초기 GUID (생성 시 에디터상의 Guid)를 반환합니다.
        /// </summary>
        public string GetInitialGuid();

        /// <summary>
        /// 이 아이템의 현재 GUID (변경되었을 수도 있는 Guid, 프로퍼티에 값이 할당된 경우 Guid가 변경될 수 있음) 를 반환합니다.
        /// </summary>
        public string GetGuid();

        #endregion

        #region 공통 UI 어트리뷰트 (툴팁, 아이콘, 이름 등)

        /// <summary>
        /// 기존에 장착된 장비 아이템인 경우 아이템 슬롯에 표시되는 장비 아이템의 아이콘을 반환합니다.
        /// </summary>
        public Sprite GetEquipIcon();

        /// <summary>
        /// 장비 아이템 이름 또는 유물 아이템 이름 (유물은 이름을 현재 잠정적으로 정하지 않아 GUID를 표시합니다.)
        /// </summary>
        public string GetTitleText();

        /// <summary>
        /// 이 아이템이 인벤토리에 획득되어 새로운 아이템 상태라면 true를 반환합니다.
        /// </summary>
        public bool IsNewItem();

        /// <summary>
        /// 이 아이템이 장착중일 때 true를 반환합니다. 장비는 장착슬롯에, 유물은 유물 슬롯(컨테이너) 현재 아이템이 장착되어 사용되고 있다고 판단합니다.
        /// </summary>
        public bool IsEquipped();

        #endregion

        #region 합성

        /// <summary>
        /// 합성하는 과정에서 다른 합성 아이템과 합성이 가능한 아이템인지 판정하는 콜백입니다.
        /// </summary>
        /// <param name="other">이 아이템과 합성될 아이템</param>
        /// <returns>둘이 합성이 가능하다면 true를 반환합니다.</returns>
        public bool CanMixWith(IInventoryItemData other);

        /// <summary>
        /// 합성을 시작할 수 있는지 판정하는 콜백입니다.
        /// </summary>
        public bool CanStartMix();

        #endregion

        #region 강화

        /// <summary>
        /// 강화가 가능한지 판정하는 콜백입니다.
        /// </summary>
        /// <param name="rarity"></param>
        /// <param name="enhanceCount"></param>
        /// <returns></returns>
        public bool CheckCanEnhance(RarityType rarity, int enhanceCount = 1);
        /// <summary>
        /// 강화를 시도합니다.
        /// </summary>
        /// <returns></returns>
        public bool Enhance();

        /// <summary>
        /// 강화를 하기위해 필요한 비용을 계산하여 반환합니다.
        /// </summary>
        /// <param name="rarity"></param>
        /// <returns></returns>
        (TechtreeResources costResource, int requireCount) GetEnhanceCost(RarityType rarity);
        
        /// <summary>
        /// 강화 횟수만큼의 비용을 계산합니다.
        /// </summary>
        /// <param name="rarity"></param>
        /// <param name="enhanceCount"></param>
        /// <returns></returns>
        List<(TechtreeResources costResource, int requireCount)> GetEnhanceCosts(RarityType rarity, int enhanceCount);

        #endregion
    }
}
