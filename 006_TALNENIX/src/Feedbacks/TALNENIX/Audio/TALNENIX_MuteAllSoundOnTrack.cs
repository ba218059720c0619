/*
 * Feedback that mutes or unmutes every sound on one MMSoundManager track, except the sound IDs in
 * ExceptedIDs. On play it fetches the persistent sound manager, requires it to be a
 * TALNENIXSoundManager and warns otherwise, then hands off to an async helper that waits Delay
 * seconds when positive before calling SetTrackMuteState.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using TALNENIX.Manager;
using Dradaria;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;

namespace Feedbacks.TALNENIX.Audio
{
    /// <summary>
    /// 지정된 트랙의 모든 사운드를 뮤트/언뮤트하는 피드백
    /// </summary>
    [FeedbackPath("TALNENIX/Audio/TALNENIX Mute All Sound On Track")]
    public class TALNENIX_MuteAllSoundOnTrack : MMF_Feedback
    {
        public static bool FeedbackTypeAuthorized = true;

        [Tooltip("뮤트/언뮤트할 트랙")]
        public MMSoundManager.MMSoundManagerTracks Track;

        [Tooltip("뮤트 여부 (true: 뮤트, false: 언뮤트)")]
        public bool Mute = true;
        
        [Tooltip("지연 시간 (초)")]
        public float Delay = 0f;
        
        /// <summary>
        /// The same list object reaches SetTrackMuteState after any delay, so edits made to it
        /// while waiting are the ones applied.
        /// </summary>
        [Tooltip("제외할 사운드 ID들의 리스트")]
        public List<int> ExceptedIDs = new List<int>();

        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized)
                return;

            // The cast gives null if the registered sound manager is a plain MMSoundManager, so
            // this only works with TALNENIXSoundManager.
            var soundManager = MMPersistentSingleton<MMSoundManager>.Instance as TALNENIXSoundManager;

            if (soundManager == null)
            {
                D.Warn("TALNENIXSoundManager 인스턴스를 찾을 수 없습니다.");
                return;
            }
            MuteSoundsOnTrackExceptIDs(soundManager, Track, Mute, Delay, ExceptedIDs);
        }

        /// <summary>
        /// As async void it is not awaited, so playback returns at once; a delay of 0 or below
        /// applies the state immediately, while a delay of 1.5 waits 1.5 seconds first.
        /// </summary>
        private async void MuteSoundsOnTrackExceptIDs(TALNENIXSoundManager soundManager, MMSoundManager.MMSoundManagerTracks track, bool mute, float delay, List<int> exceptedIDs)
        {
            // 지연 시간이 있으면 기다림
            if (delay > 0f)
                await UniTask.Delay(System.TimeSpan.FromSeconds(delay));
            
            // 뮤트/언뮤트 처리
            soundManager.SetTrackMuteState(track, mute, exceptedIDs);
        }
    }
}
