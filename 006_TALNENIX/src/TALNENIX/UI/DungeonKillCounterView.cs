/*
 * Shows the dungeon kill count from the DungeonManager singleton as plain text; it is drawn once
 * at Start, and Draw must be called again to refresh it.
 */
using TALNENIX.Manager;
using UnityEngine;
using UnityEngine.UI;
using R3;
using Cysharp.Threading.Tasks;
using MoreMountains.Tools;

namespace TALNENIX.UI
{
    public class DungeonKillCounterView : MonoBehaviour
    {
        public Text killCounterText;

        protected virtual void Start()
        {
            Draw();
        }

        public virtual void Draw()
        {
            if (killCounterText != null)
                killCounterText.text = $"{MMSingleton<DungeonManager>.Instance.KillCount}";
        }
    }
}
