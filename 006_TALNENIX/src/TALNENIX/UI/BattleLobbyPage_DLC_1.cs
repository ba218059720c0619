using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.UI
{
    public class BattleLobbyPage_DLC_1 : BattleLobbyPage
    {
        /// <summary>
        /// Lobby behaviour reused under its own page type for the DLC chapters.
        /// </summary>
        public override PageType Type => PageType.BattleLobbyPage_DLC_1;
    }
}
