/*
 * Mode-entry handlers: when its flag is true, the story handler asks PageContainer to show the
 * battle lobby.
 */
using TALNENIX.Common;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    public class EnterDungeon : MonoBehaviour
    {
        public void OnEnterStoryMode(bool tf)
        {
            if (tf)
            {
                // A false flag leaves the current pages as they are.
                MMSingleton<PageContainer>.Instance.ShowPage(PageType.BattleLobbyPage);
            }
        }

        public void OnEnterInfinityMode(bool tf)
        {
        }

        public void OnEnterAdventureMode(bool tf)
        {
        }
    }
}
