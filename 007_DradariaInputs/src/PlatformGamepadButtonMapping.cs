using System;
using UnityEngine;
using Dradaria;

namespace Dradaria.Inputs
{
    /// <summary>
    /// 플랫폼별 게임패드 버튼 매핑 데이터 구조
    /// </summary>
    [System.Serializable]
    public class PlatformGamepadButtonMapping
    {
        /// <summary>
        /// Button paths for the four face buttons by compass position, used as paths for the pad
        /// layout.
        /// </summary>
        public string NorthButtonPath;  // Y/△ 버튼 경로
        public string WestButtonPath;   // X/□ 버튼 경로  
        public string SouthButtonPath;  // A/× 버튼 경로
        public string EastButtonPath;   // B/○ 버튼 경로
    }
}
