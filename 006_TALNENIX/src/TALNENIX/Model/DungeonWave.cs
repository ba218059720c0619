using System;
using System.Collections.Generic;
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class DungeonWave
    {
        /// <summary>
        /// Seconds before the wave starts.
        /// </summary>
        public float startDelay = 0f;
        // 0 = all enemies defeated, 1 = kill amount , 4 = wait for amount
        public WaveClearConditionType clearCondition = WaveClearConditionType.KILL_THEM_ALL;
        /// <summary>
        /// Used when clearCondition is the kill-amount mode.
        /// </summary>
        public int killAmount = 0;
        /// <summary>
        /// Used when clearCondition is the wait mode, in seconds.
        /// </summary>
        public float waitAmount = 0;
        public GameObject cutSceneObjectPrefab; // 컷씬에서 보여줄 오브젝트 Prefab
        public bool notDestroyCutSceneObject;// 컷씬 후에 계속 보여줄지?
        [Tooltip("히어로 위치를 기준으로 한 오프셋")]
        public Vector2 cutScenePosition = Vector2.zero; // 컷씬 오브젝트 월드좌표
        public Vector3 cutSceneRotation = Vector3.zero; // 컷씬 오브젝트 회전
        public int numOfWaveEnemies = 0; // 웨이브 중 보여지는 몬스터 수
        public int GetNumOfWaveEnemies() { return numOfWaveEnemies; }
        public float difficulty = 1f;
        /// <summary>
        /// -1 means no next wave is linked. Otherwise it is an index into the wave list.
        /// </summary>
        public int nextWaveIdx=-1;
        
        public List<DungeonWaveSequence> sequences = new List<DungeonWaveSequence>();
    }
}
