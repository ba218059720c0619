using TALNENIX.Common;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using System;
using TALNENIX.Manager;

namespace TALNENIX.UI
{
    /// <summary>
    /// 게임 샵 서브 페이지의 탭 버튼
    /// </summary>
    [Serializable]
    public class GameShopMenuTabButton : MenuTabButton<GameShopMenuType>
    {
        [SerializeField] private GameShopMenuType _type;

        /// <summary>
        /// 탭 버튼이 표시하는 오브젝트의 조각 타입
        /// </summary>
        public override GameShopMenuType Type => _type;
    }
}
