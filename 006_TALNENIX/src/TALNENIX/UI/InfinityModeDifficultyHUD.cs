/*
 * Builds one progress bar per infinity dungeon difficulty. Initialize reads the difficulty list
 * from the current DungeonManager when it is an InfinityDungeonManager, takes the latest StartTime
 * as the final time, then instantiates a Bar under BarContainer for each entry.
 */
using TALNENIX.Manager;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.UI
{
    public class InfinityModeDifficultyHUD : MonoBehaviour
    {
        [System.Serializable]
        public struct Setting
        {
            public int Difficulty;
            public string TextKey;
            public Color BarColor;
            public Color TextColor;
        }

        public List<Setting> Settings;

        public Transform BarContainer;
        public Bar BarPrefab;

        private List<Bar> _items;
        private float _progress;

        private List<RuntimeInfinityModeDifficulty> _allDifficulties;
        private float _finalDifficultyTime;
        private float FinalDifficultyTime => _finalDifficultyTime;
        /// <summary>
        /// Elapsed dungeon time as a fraction of the final difficulty's start time, e.g. 90 seconds
        /// of 180 gives 0.5; it goes above 1 once the last difficulty has started.
        /// </summary>
        private float Progress => DungeonManager.Instance.DungeonTimeLapse.Value / _finalDifficultyTime;

        private void Initialize() 
        {
            _allDifficulties = (DungeonManager.Instance as InfinityDungeonManager)?.AllDifficulties;
            _finalDifficultyTime = _allDifficulties.Max(x => x.StartTime);

            CreateDifficultyBars();
        }

        private void CreateDifficultyBars()
        {
            _items = new List<Bar>();
            if (_allDifficulties != null)
            {
                foreach (var item in _allDifficulties)
                {
                    var bar = Instantiate<Bar>(BarPrefab, BarContainer);

                    _items.Add(bar);
                }
            }
        }
    }
}
