/*
 * Describes one stage's waves, difficulty, reward rate, music and loot tables. ValidateWaves, run
 * by Unity's OnValidate when the asset changes in the editor, recomputes each wave's
 * numOfWaveEnemies. NumOfTotalEnemies sums sequence EnemiesCount directly, without RepeatCount.
 * The wave queries return 1-based wave numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Welnoria;

namespace TALNENIX.Model
{
    public class StageSetting : ScriptableObject
    {
        public List<DungeonWave> waves = new List<DungeonWave>();
        public float Difficulty = 1;
        public float ExpRewardRate = 1f;

        public AudioClip stageBGM;
        public AudioClip bossBGM;
        [SerializeField] private DataLibrary dataLibrary;
        [SerializeField] private EquipmentBaseLootTableData equipmentLootTable;
        [SerializeField] private ArtifactBaseLootTableData artifactLootTable;

        public EquipmentBaseLootTableData EquipmentLootTable => equipmentLootTable;

        public ArtifactBaseLootTableData ArtifactLootTable => artifactLootTable;

        public int NumOfTotalEnemies { get => waves.Count == 0 ? 0 : waves.Select(x => x.sequences.Sum(sequence => sequence.EnemiesCount)).Sum(); }

        public Sprite stageFloorSpriteForLoop;

        /// <summary>
        /// 적 수가 가장 많은 웨이브 번호 반환
        /// </summary>
        public int GetMostWaveStage()
        {
            // Starts at 1, so no waves, or only waves with zero enemies, give 1; the strict
            // comparison keeps the earliest wave on ties.
            int stageNum = 1;
            int maxNum = 0;
            for (int i = 0; i < waves.Count; i++)
            {
                int waveNum = waves[i].GetNumOfWaveEnemies();
                if (maxNum < waveNum)
                {
                    maxNum = waveNum;
                    stageNum = i + 1;
                }
            }

            return stageNum;
        }

        public int GetIsBossStage()
        {
            // Returns the 1-based number of the first KILL_BOSS wave, or 0 when there is none.
            int stageNum = 0;
            for (int i = 0; i < waves.Count; i++)
            {
                if (waves[i].clearCondition == WaveClearConditionType.KILL_BOSS)
                {
                    stageNum = i + 1;
                    break;
                }
            }
            return stageNum;
        }

        private string numOfWaves => $"웨이브 수: {waves.Count}";

        void OnValidate()
        {
            ValidateWaves();
        }

        public void ValidateWaves()
        {
            foreach (DungeonWave wave in waves)
            {
                if (wave.sequences.Count == 0)
                {
                    wave.numOfWaveEnemies = 0;
                    continue;
                }

                int totalEnemyCount = 0;
                float currentWaveDuration = 0f;

                // Waves not cleared by waiting spawn each sequence once, so RepeatCount is forced
                // to 1 and the count is the plain sum.
                if (wave.clearCondition != WaveClearConditionType.WAIT)
                {
                    foreach (var sequence in wave.sequences)
                        sequence.RepeatCount = 1;

                    wave.numOfWaveEnemies = wave.sequences.Sum(x => x.EnemiesCount);
                    continue;
                }


                // WAIT waves count only what fits into waitAmount seconds. Example: waitAmount 10,
                // SequenceTime 6, DelayBetweenSpawn 2, EnemiesCount 3, RepeatCount 2. The first
                // pass adds 3 at 6 s; the second would end at 12, so floor((10 - 6) / 2) = 2 more
                // are added, giving 5.
                foreach (var sequence in wave.sequences)
                {
                    for (int repeat = 0; repeat < sequence.RepeatCount; repeat++)
                    {
                        float seqTime = sequence.SequenceTime;

                        if (currentWaveDuration + seqTime > wave.waitAmount)
                        {
                            int spawnable = Mathf.FloorToInt(
                                (wave.waitAmount - currentWaveDuration) / sequence.DelayBetweenSpawn
                            );
                            spawnable = Mathf.Min(spawnable, sequence.EnemiesCount);

                            totalEnemyCount += spawnable;
                            currentWaveDuration += spawnable * sequence.DelayBetweenSpawn;
                            // The break leaves only the repeat loop; later sequences are still
                            // checked against whatever time remains.
                            break;
                        }
                        else
                        {
                            totalEnemyCount += sequence.EnemiesCount;
                            currentWaveDuration += seqTime;
                        }
                    }
                }

                wave.numOfWaveEnemies = totalEnemyCount;
            }
        }
    }
}
