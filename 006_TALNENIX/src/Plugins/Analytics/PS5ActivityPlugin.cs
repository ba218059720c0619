using Dradaria;
using MoreMountains.Tools;
using UnityEngine;

namespace Plugins.Analytics
{
    /// <summary>
    /// PS5 Activity Card를 위한 Plugin 시스템
    /// </summary>
    public class PS5ActivityPlugin : MMSingleton<PS5ActivityPlugin>, IPlugin
    {
        /// <summary>
        /// 스테이지 액티비티 상태
        /// </summary>
        public enum StageActivityState
        {
            Start,
            Complete,
            Failed,
            Abort,
            Terminate
        }
        
        private bool isStageInProgress = false;

        /// <summary>
        /// PS5 Plugin 초기화
        /// </summary>
        public void Init()
        {
            // Init only logs and clears the in-progress flag, so calling it again is harmless and
            // leaves no stage marked as running.
            D.Log("PS5ActivityPlugin: Init");
            
            isStageInProgress = false;
        }

        /// <summary>
        /// 스테이지 액티비티 상태 업데이트
        /// </summary>
        public void UpdateStageActivity(StageActivityState state, int chapterNumber)
        {
            // 액티비티 ID 생성
            var activityId = $"stage_clear_{chapterNumber}";
            // Both ids come from the chapter number alone, so chapter 3 gives "stage_clear_3" and
            // "stage_3"; different stages inside one chapter share the same ids.
            var stageId = $"stage_{chapterNumber}";
            
            // Nothing beyond this log happens for any state, including Failed and Abort.
            D.Log($"스테이지 액티비티 상태 업데이트: {activityId}, 상태: {state}");
        }

        /// <summary>
        /// 게임 모드에 따른 액티비티 가용성 변경
        /// </summary>
        public void SetActivityAvailability(string mode, string[] availableActivities = null, string[] unavailableActivities = null)
        {
            // A null array is logged as a count of 0, so leaving both lists out is valid.
            D.Log($"액티비티 가용성 변경: 모드={mode}, 사용가능={availableActivities?.Length ?? 0}, 사용불가능={unavailableActivities?.Length ?? 0}");
        }
    }
}
