/*
 * Keeps a text field showing the dungeon's elapsed seconds as hh:mm:ss, subscribing to
 * DungeonManager's DungeonTimeLapse for the lifetime of this component.
 */
using TALNENIX.Manager;
using UnityEngine;
using UnityEngine.UI;
using R3;
using Cysharp.Threading.Tasks;
using System;
using MoreMountains.Tools;

namespace TALNENIX.UI
{
    public class DungeonTimeLapseCounterView : MonoBehaviour
    {
        public Text timeLapseText;
        void Start()
        {
            MMSingleton<DungeonManager>.Instance.DungeonTimeLapse.AsObservable().Subscribe(timeLapse =>
            {
                timeLapseText.text = TimeSpan.FromSeconds(timeLapse).ToString(@"hh\:mm\:ss");
            }).AddTo(this);
            // Also writes the current value right away; 3725 seconds reads 01:02:05, and the hh
            // field holds hours within a day, 0 to 23.
            timeLapseText.text = TimeSpan.FromSeconds(MMSingleton<DungeonManager>.Instance.DungeonTimeLapse.Value).ToString(@"hh\:mm\:ss");
        }

    }
}
