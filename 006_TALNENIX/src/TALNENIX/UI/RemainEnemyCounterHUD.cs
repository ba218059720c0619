/*
 * Shows the enemy count as num/max text, updated from EnemyManager's NumOfEnemies stream, with the
 * subscription tied to this object's lifetime through AddTo.
 */
using TALNENIX.Manager;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class RemainEnemyCounterHUD : MonoBehaviour
    {
        public Text CounterText;
        private int _maxNumOfEnemy;

        private void Start()
        {
            MMSingleton<EnemyManager>.Instance.NumOfEnemies.AsObservable().Subscribe(UpdateCounter).AddTo(this);
        }

        // Update Counter
        private void UpdateCounter(int num)
        {
            if(CounterText)
            {
                CounterText.text = string.Format("{0}/{1}", num, _maxNumOfEnemy);
            }
        }
    }
}
