/*
 * Chooses enemies at random from a list of weighted spawn entries. Each roll picks at most one
 * enemy, with a chance proportional to its weight, and the roll is repeated for as many enemies as
 * requested.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class DungeonSpawnTable
    {
        [SerializeField]
        public List<WeightedSpawnConfig> optionalSpawns = new List<WeightedSpawnConfig>(); 

        public int TotalOptionalWeight => optionalSpawns.Aggregate(0, (acc, x) => acc + x.weight);

        /// <summary>
        /// Each roll is independent, so the same enemy can appear more than once; a count of zero
        /// or less yields an empty list.
        /// </summary>
        public List<EnemyData> GetOptionalSpawns(int count)
        {
            var list = new List<EnemyData>();
            for (int i = 0; i < count; i++)
            {
                var item = GetOptionalSpawn();
                if (item != null)
                {
                    list.AddRange(item);
                }
            }
            return list;
        }
       
        public List<EnemyData> GetOptionalSpawn()
        {
            var totalWeight = TotalOptionalWeight;
            var list = new List<EnemyData>();
            // The roll lies in 0..total-1, and each weight is subtracted in turn until the roll
            // goes negative. With weights 10 and 30, a roll of 25 leaves 15 after the first and
            // -15 after the second, picking the second. Entries of weight 0 are never picked, and
            // with a total of 0 no entry is picked.
            var roll = UnityEngine.Random.Range(0, totalWeight);

            for (int i = 0; i < optionalSpawns.Count; i++)
            {
                var item = optionalSpawns[i];
                roll -= item.weight;
                if (roll < 0)
                {
                    list.Add(optionalSpawns[i].enemyData);
                    break;
                }
            }
            return list;
        }

        public List<EnemyData> GetGuaranteedAndOptionalSpawns(int optionalCount)
        {
            // This local list shadows the optionalSpawns field.
            List<EnemyData> optionalSpawns = GetOptionalSpawns(optionalCount); // 랜덤 몬스터

            var list = new List<EnemyData>();
            list.AddRange(optionalSpawns);
            return list;
        }

        public override string ToString()
        {
            string result = "";
            foreach (var item in optionalSpawns)
            {
                if (item.enemyData && item.weight > 0)
                {
                    // Each name is followed by a separator, so the result ends with one.
                    result += item.enemyData.name + "|";
                }
            }
            return result;
        }
    }

    [System.Serializable]
    public class WeightedSpawnConfig : SpawnConfig
    {
        public int weight = 10;
    }

    [System.Serializable]
    public class SpawnConfig
    {
        public EnemyData enemyData;

        public override string ToString()
        {
            if (enemyData)
            {
                return enemyData.name;
            }
            return "Empty";
        }
    }
}
