using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using TALNENIX.Common;

namespace TALNENIX.Model
{
    [Serializable]
    public class DungeonWaveSequence
    {
        [FormerlySerializedAs("startDelay")] public float StartDelay; // 웨이브 시작후 딜레이 
        [FormerlySerializedAs("enemiesCount")] public int EnemiesCount; // 한 시퀸스에서 생성될 몹몹수
        public DungeonSpawnTable dungeonSpawnTable; // 몬스터 스폰 테이블

        [FormerlySerializedAs("spawnOrigins")] public List<SpawnOrigin> SpawnOrigins; // 로컬 컨텍스트 내에서 사용되는 스폰 위치들 List
        public int RepeatCount = 1;// 몇번 반복하는지
        
        /// <summary>
        /// Total spawn span. Example: 5 enemies with 0.5 s between spawns gives 2.5 s.
        /// </summary>
        public float SpawnTime => EnemiesCount * DelayBetweenSpawn;
        /// <summary>
        /// Example: a 1 s start delay plus 2.5 s of spawning gives a SequenceTime of 3.5 s.
        /// </summary>
        public float SequenceTime => StartDelay + SpawnTime;
        public float DelayBetweenSpawn
        {
            get
            {
                // A zero or negative serialized delay is clamped to the minimum and written back,
                // so spawn timing never comes out at zero or below.
                _delayBetweenSpawn = _delayBetweenSpawn <= 0 ? Constant.Dungeon.MIN_DELAY_BETWEEN_SPAWN : _delayBetweenSpawn;
                return _delayBetweenSpawn;
            }
        }
        
        /// <summary>
        /// FormerlySerializedAs keeps data saved under the old lower-case field names. Keep these
        /// attributes when renaming, or existing assets lose their values.
        /// </summary>
        [FormerlySerializedAs("delayBetweenSpawn")] [SerializeField] private float _delayBetweenSpawn = Constant.Dungeon.MIN_DELAY_BETWEEN_SPAWN;// 몹 생성사이의 텀 시간
        [FormerlySerializedAs("count")] public int Count = 1; // 한 시퀸스 내 시퀸스 카운트 수 ( ex : 카운트 내에서 SpawnOrigins 개수만큼 생성 )
        [FormerlySerializedAs("type")] public DungeonSpawnOriginType Type; /// 로컬 컨텍스트(웨이브 내의 지정된 곳)에 생성되는 타입인지? 3️⃣
        [FormerlySerializedAs("distanceFromCenter")] public float DistanceFromCenter; // 거리안에서 사용됨 ( 중앙으로부터 떨어진 거리 )
        [FormerlySerializedAs("stepDistance")] public float StepDistance; // 몹생성 후 인터벌 값
        [FormerlySerializedAs("globalShift")] public float GlobalShift = 0f; // 반지름 방식에서 사용 ( ex 30.0 = 12개로 나누어 급 )
        /// <summary>
        /// Index into the wave's sequence list. -1 means no following sequence.
        /// </summary>
        [FormerlySerializedAs("nextWaveSequenceIdx")] public int NextWaveSequenceIdx = -1; // -1 는 다음 웨이브 없음. 다음 스케쥴 있으면 인덱스로 접근 함
    }

    [Serializable]
    public class SpawnOrigin
    {
        public Vector2 position;
        public float rotation;
    }
}
