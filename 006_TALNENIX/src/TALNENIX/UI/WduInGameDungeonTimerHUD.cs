/*
 * Shows elapsed dungeon time, updating from DungeonManager's DungeonTimeLapse stream until the
 * dungeon clears or fails, after which the last shown time stays frozen.
 */
using System;
using TALNENIX.Manager;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class WduInGameDungeonTimerHUD : MonoBehaviour
    {
        public Text timerText;

        private TimeSpan _timer;

        private void Start()
        {
            MMSingleton<DungeonManager>.Instance.DungeonTimeLapse.AsObservable()
                .TakeUntil(MMSingleton<DungeonManager>.Instance.OnDungeonClear)
                .TakeUntil(MMSingleton<DungeonManager>.Instance.OnDungeonFail)
                .Subscribe(UpdateHUD).AddTo(this);

            // Also draws the current value directly when the HUD starts.
            UpdateHUD(MMSingleton<DungeonManager>.Instance.DungeonTimeLapse.Value);
        }

        private void UpdateHUD(float timeLapse)
        {
            TimeSpan ts = System.TimeSpan.FromSeconds(timeLapse);

            // The hh format shows hours within a day, so 3725 seconds shows as 01:02:05.
            if (ts.TotalHours >= 1.0)
            {
                // 1시간 이상이면 "hh:mm:ss" 형식으로 표시
                timerText.text = ts.ToString(@"hh\:mm\:ss");
            }
            else
            {
                // 1시간 미만이면 "mm:ss" 형식으로 표시
                timerText.text = ts.ToString(@"mm\:ss");
            }
        }
    }
}
