/*
 * Per-stage data: background music, a floor sprite and an ordered wave list, with helpers that
 * return 1-based wave positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.Model
{
	[System.Serializable]
	public class AdventureModeStage
	{
        public AudioClip stageBGM;                  // Stage 배경 음악
        public Sprite stageFloorSprite;             // Stage 바닥 이미지
        public List<DungeonWave> waves;             // Stage 마다 Wave의 List

        /// <summary>
        /// Returns the 1-based position of the wave with the most enemies. Ties keep the earlier
        /// wave, and an empty list gives 1.
        /// </summary>
        public int GetMostWaveStage()
        {
            var mostWaveStage = 1;
            var mostWaveNum = 0;
            
            for (int i = 0; i < waves.Count; i++)
            {
                var waveNum = waves[i].GetNumOfWaveEnemies();
                if (mostWaveNum < waveNum)
                {
                    mostWaveNum = waveNum;
                    mostWaveStage = i + 1;
                }
            }
            
            return mostWaveStage;
        }

        /// <summary>
        /// Returns the 1-based position of the first KILL_BOSS wave, or 0 when there is none.
        /// </summary>
        public int GetIsBossStage()
        {
            int isBossStage = 0;

            for(int i = 0; i < waves.Count; i++)
            {
                if (waves[i].clearCondition == WaveClearConditionType.KILL_BOSS)
                {
                    isBossStage = i + 1;
                    break;
                }
            }

            return isBossStage;
        }
    }
}
