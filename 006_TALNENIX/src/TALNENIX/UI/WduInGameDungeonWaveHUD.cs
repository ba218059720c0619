/*
 * Counts waves locally: a dungeon start resets the counter and clears the text, and each wave
 * start increments it and redraws with the manager's current MaxWaves.
 */
using TALNENIX.Manager;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class WduInGameDungeonWaveHUD : MonoBehaviour
    {
        public Text waveText;

        private int _currentWave;
        private int _maxWave;

        private void Start() 
        {
            MMSingleton<DungeonManager>.Instance.OnDungeonStart.AsObservable().Subscribe(_ =>
                {
                    waveText.text = "";
                    _currentWave = 0;
                }).AddTo(this);

            MMSingleton<DungeonManager>.Instance.OnDungeonWaveStart.AsObservable().Subscribe(_ => 
                {
                    // MaxWaves is read again on every wave, so a change during the run is picked
                    // up.
                    _maxWave = MMSingleton<DungeonManager>.Instance.MaxWaves;
                    _currentWave++;
                    UpdateHUD();
                }).AddTo(this);

            // Before any wave event this shows 0/0, since both counters start at zero.
            UpdateHUD();
        }

        private void UpdateHUD()
        {
            waveText.text = string.Format("<color=yellow>Wave</color> {0}/{1}", _currentWave, _maxWave);
        }
    }
}
