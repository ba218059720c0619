/*
 * Drives a fill bar from dungeon wave progress. Through R3 it subscribes to DungeonManager's
 * dungeon-start event, which resets the count, and its wave-start event, which re-reads MaxWaves
 * and counts one more wave. AddTo(this) ties both subscriptions to this component's lifetime.
 */
using System;
using TALNENIX.Manager;
using TALNENIX.World;
using MoreMountains.Tools;
using Dradaria;
using R3;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
  public class StageProgressbar : MonoBehaviour
  {
    public Image BarImage;

    int _maxWave;
    int _currentWave;
    
    void Start()
    {
      MMSingleton<DungeonManager>.Instance.OnDungeonStart
          .AsObservable()
          .Subscribe(_ =>
          {
            BarImage.fillAmount = 0;
            _currentWave = 0;
          }).AddTo(this);

      MMSingleton<DungeonManager>.Instance.OnDungeonWaveStart
          .AsObservable()
          .Subscribe(_ =>
          {
            // MaxWaves is read at every wave start, so a change to it between waves takes effect.
            _maxWave = MMSingleton<DungeonManager>.Instance.MaxWaves;

            _currentWave++;
            UpdateHUD();
          }).AddTo(this);

      UpdateHUD();
    }

    void UpdateHUD()
    {
      // The fill is the fraction of waves started, so wave 3 of 10 gives 0.3.
      BarImage.fillAmount = (float)_currentWave / _maxWave;
      D.Log($"{_currentWave}/{_maxWave} = {(float)_currentWave / _maxWave}");
    }
  }
}
