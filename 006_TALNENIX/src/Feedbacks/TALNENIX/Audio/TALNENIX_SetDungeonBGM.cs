/*
 * Feedback that sets the dungeon BGM through the DungeonManager singleton, passing the BGM type,
 * whether BGM is on, and whether to restart from the beginning. When no DungeonManager is present,
 * the call is skipped without any message.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;

namespace Feedbacks.TALNENIX.Audio
{
    [FeedbackPath("TALNENIX/Audio/TALNENIX Set Dungeon BGM")]
    public class TALNENIX_SetDungeonBGM : MMF_Feedback
    {
        public static bool FeedbackTypeAuthorized = true;

        [Tooltip("BGM 타입")]
        public BGMType BGMType;
        
        [Tooltip("BGM 모드 On/Off")]
        public bool IsOn = true;
        
        [Tooltip("던전 BGM 처음부터 재생 여부 (true: 처음부터 재생, false: 이미 재생중이면 다시 시작 안함)")]
        public bool IsPlayFromStart;


        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized)
                return;
            
            SetDungeonBGM(BGMType, IsOn, IsPlayFromStart);
        }
        
        private void SetDungeonBGM(BGMType bgmType, bool isOn, bool isFromStart)
        {
            // HasInstance is checked before Instance is read, so nothing happens outside a scene
            // that has a DungeonManager.
            if (!MMSingleton<DungeonManager>.HasInstance)
                return;
            
            var instance = MMSingleton<DungeonManager>.Instance;
            
            if (instance == null)
                return ;
            
            instance.SetBGM(bgmType, isOn, isFromStart);
        }
    }
}
