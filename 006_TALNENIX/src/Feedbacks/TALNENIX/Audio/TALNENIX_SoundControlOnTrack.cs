using System.Collections.Generic;
using TALNENIX.Manager;
using Cysharp.Threading.Tasks;
using Dradaria;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;

namespace Feedbacks.TALNENIX.Audio
{
    /// <summary>
    /// Shows up in the feedbacks menu under this path. It acts on one MMSoundManager track after an
    /// optional delay, and the non-Play modes skip any sound whose ID is in ExceptionIds.
    /// </summary>
    [FeedbackPath("TALNENIX/Audio/TALNENIX Sound Control On Track")]
    public class TALNENIX_SoundControlOnTrack : MMF_Feedback
    {
        /// <summary>
        /// Static, so setting it false disables every instance of this feedback type at once.
        /// </summary>
        public static bool FeedbackTypeAuthorized = true;

        [Tooltip("컨트롤할 사운드가 있는 트랙")]
        public MMSoundManager.MMSoundManagerTracks Track;

        [Tooltip("지연 시간 (초)")]
        public float Delay = 0f;

        [Tooltip("수행할 사운드 컨트롤 액션")]
        public TALNENIXSoundControlAction Action = TALNENIXSoundControlAction.Mute;

        [Tooltip("어떤 방식으로 사운드를 타겟팅할지 선택")]
        public TALNENIXSoundTargetMode TargetMode = TALNENIXSoundTargetMode.AllSounds;

        [Tooltip("컨트롤할 특정 사운드 ID들의 리스트")]
        public List<int> TargetIDs = new List<int>();

        [Tooltip("컨트롤할 대상 오디오 클립")]
        public AudioClip ClipToTarget;

        [Tooltip("Play 액션일 때 루프 여부")]
        public bool Loop = false;

        [Tooltip("Play 액션일 때 볼륨")]
        public float Volume = 1f;

        [Tooltip("Play 액션일 때 할당할 사운드 ID (0이면 자동 할당)")]
        public int PlaySoundID = 0;

        [Tooltip("Play 액션일 때, 이미 같은 클립이 재생 중이면 다시 재생하지 않음")]
        public bool PreventReplay = false;

        [Tooltip("Play 또는 Stop 액션에 페이드를 적용할지 여부")]
        public bool Fade = false;

        [Tooltip("페이드 시작 볼륨 (Play 액션용)")]
        public float FadeInitialVolume = 0f;

        [Tooltip("페이드 지속 시간")]
        public float FadeDuration = 1f;

        [Tooltip("페이드에 사용할 트윈 타입")]
        public MMTweenType FadeTween = new MMTweenType(MMTween.MMTweenCurve.EaseInOutCubic);

        /// <summary>
        /// Honoured by the AllSounds, SpecificIDs and SpecificClip modes; the Play action ignores
        /// it.
        /// </summary>
        [Tooltip("컨트롤에서 제외할 특정 사운드 ID들의 리스트")]
        public List<int> ExceptionIds = new List<int>();

        // Run the sound control operation.
        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized)
            {
                return;
            }

            // 1. Validate the sound manager instance.
            if (MMSoundManager.Instance == null)
            {
                D.Warn("MMSoundManager 인스턴스를 찾을 수 없습니다.");
                return;
            }

            // 2. Only perform a play action when Action is set to Play.
            if (Action == TALNENIXSoundControlAction.Play)
            {
                // Play ignores TargetMode entirely. The task is fire-and-forget, so this method
                // returns before the delay has elapsed.
                PlaySoundAsync().Forget();
                return;
            }

            // 3. Execute the configured sound control operation for non-Play actions.
            switch (TargetMode)
            {
                case TALNENIXSoundTargetMode.AllSounds:
                    ControlAllSoundsOnTrackAsync().Forget();
                    break;

                case TALNENIXSoundTargetMode.SpecificIDs:
                    // An empty list would match nothing, so warn instead of starting a task that
                    // does no work.
                    if (TargetIDs.Count > 0)
                    {
                        ControlSpecificSoundsAsync().Forget();
                    }
                    else
                    {
                        D.Warn("특정 사운드 ID 제어 모드인데 대상 ID가 설정되지 않았습니다.");
                    }
                    break;
                case TALNENIXSoundTargetMode.SpecificClip:
                    if (ClipToTarget != null)
                    {
                        ControlSpecificClipOnTrackAsync().Forget();
                    }
                    else
                    {
                        D.Warn("특정 오디오 클립 제어 모드인데 대상 클립이 설정되지 않았습니다.");
                    }
                    break;
            }
        }

        /// <summary>
        /// Play a sound async.
        /// </summary>
        private async UniTask PlaySoundAsync()
        {
            if (Delay > 0)
            {
                await UniTask.Delay(System.TimeSpan.FromSeconds(Delay));
            }

            // Checked after the delay, so the clip assigned at the moment playback is due is the
            // one that counts.
            if (ClipToTarget == null)
            {
                D.Warn("Play 액션에 ClipToTarget가 설정되지 않았습니다.");
                return;
            }

            MMSoundManager manager = MMSoundManager.Instance;
            
            // Skip playback when the same clip is already being played on the same track and replay prevention is enabled.
            if (PreventReplay)
            {
                // Any sound on this track using the same clip blocks the play, whatever its ID or
                // loop setting.
                foreach (var s in manager.GetSoundsPlaying(Track))
                {
                    if (s.Source != null && s.Source.clip == ClipToTarget)
                    {
                        return; // 이미 재생 중이므로 클립 차단
                    }
                }
            }

            manager.PlaySound(
                ClipToTarget,
                Track,
                Vector3.zero,
                Loop,
                Volume,
                PlaySoundID,
                Fade,
                FadeInitialVolume,
                FadeDuration,
                FadeTween
            );
        }

        /// <summary>
        /// Control a specific audio clip playing on a track async.
        /// </summary>
        private async UniTask ControlSpecificClipOnTrackAsync()
        {
            if (Delay > 0)
            {
                await UniTask.Delay(System.TimeSpan.FromSeconds(Delay));
            }

            MMSoundManager manager = MMSoundManager.Instance;
            // The manager is looked up again after the delay because the instance may have gone
            // away in the meantime.
            if (manager == null) return;

            // Retrieve a list of currently playing sounds on the selected track.
            List<MMSoundManagerSound> soundsOnTrack = manager.GetSoundsPlaying(Track);

            foreach (var s in soundsOnTrack)
            {
                // Matches by clip reference, so every playing instance of the clip on this track
                // is affected.
                if (s.Source != null && s.Source.clip == ClipToTarget && !ExceptionIds.Contains(s.ID))
                {
                    PerformSoundAction(s, Action);
                }
            }
        }

        /// <summary>
        /// Control specific sounds async.
        /// </summary>
        private async UniTask ControlSpecificSoundsAsync()
        {
            if (Delay > 0)
            {
                await UniTask.Delay(System.TimeSpan.FromSeconds(Delay));
            }

            // A custom manager is required here to access the full sound list for targeting by ID.
            TALNENIXSoundManager customManager = MMSoundManager.Instance as TALNENIXSoundManager;

            if (customManager == null)
            {
                return;
            }

            List<MMSoundManagerSound> allSounds = customManager.GetAllSounds();

            foreach (var sound in allSounds)
            {
                if (TargetIDs.Contains(sound.ID) && !ExceptionIds.Contains(sound.ID))
                {
                    PerformSoundAction(sound, Action);
                }
            }
        }

        /// <summary>
        /// Control all sounds on the track async.
        /// </summary>
        private async UniTask ControlAllSoundsOnTrackAsync()
        {
            if (Delay > 0)
            {
                await UniTask.Delay(System.TimeSpan.FromSeconds(Delay));
            }

            MMSoundManager manager = MMSoundManager.Instance;
            if (manager == null) return;

            // When exceptions exist, every action is processed sound by sound.
            if (ExceptionIds.Count > 0)
            {
                var soundsOnTrack = manager.GetSoundsPlaying(Track);
                foreach (var sound in soundsOnTrack)
                {
                    if (!ExceptionIds.Contains(sound.ID))
                    {
                        PerformSoundAction(sound, Action);
                    }
                }
                return;
            }

            // Handle fade-out when Stop is selected.
            if (Action == TALNENIXSoundControlAction.Stop && Fade)
            {
                // Retrieve the current track volume as the fade start point.
                float currentVolume = manager.GetTrackVolume(Track, false);
                // Fades the whole track's volume from its current level to zero instead of
                // handling sounds one by one, then stops the track and restores its volume.
                manager.FadeTrack(Track, FadeDuration, currentVolume, 0f, FadeTween);
                await UniTask.Delay(System.TimeSpan.FromSeconds(FadeDuration));
                if (manager == null) return;
                manager.StopTrack(Track);
                manager.SetTrackVolume(Track, currentVolume);
                return;
            }

            // Handle immediate batch processing for Stop, Mute, Unmute when no fade is used.
            switch (Action)
            {
                case TALNENIXSoundControlAction.Stop:
                    manager.StopTrack(Track);
                    break;
                case TALNENIXSoundControlAction.Mute:
                    manager.MuteSoundsOnTrack(Track, true);
                    break;
                case TALNENIXSoundControlAction.Unmute:
                    manager.MuteSoundsOnTrack(Track, false);
                    break;
                // Pause, Resume and Free have no track-wide call here. Play never reaches this
                // switch because it returns earlier.
                default:
                    // Handle the remaining actions (Pause, Resume, Free) per sound.
                    var soundsOnTrack = manager.GetSoundsPlaying(Track);
                    foreach (var sound in soundsOnTrack)
                    {
                        PerformSoundAction(sound, Action);
                    }
                    break;
            }
        }

        // Apply the requested sound action to the target sound.
        private void PerformSoundAction(MMSoundManagerSound sound, TALNENIXSoundControlAction action)
        {
            // Skips sounds whose AudioSource is gone, so none of the calls below get a null
            // source.
            if (sound.Source == null) return;

            switch (action)
            {
                case TALNENIXSoundControlAction.Mute:
                    sound.Source.mute = true;
                    break;
                case TALNENIXSoundControlAction.Unmute:
                    sound.Source.mute = false;
                    break;
                case TALNENIXSoundControlAction.Stop:
                    // A faded per-sound stop starts from that source's own volume, not the track
                    // volume.
                    if (Fade)
                    {
                        // Apply a fade-out only to the specific sound, then free it.
                        MMSoundManager.Instance.FadeSound(sound.Source, FadeDuration, sound.Source.volume, 0f, FadeTween, true);
                    }
                    else
                    {
                        MMSoundManager.Instance.StopSound(sound.Source);
                    }
                    break;
                case TALNENIXSoundControlAction.Pause:
                    MMSoundManager.Instance.PauseSound(sound.Source);
                    break;
                case TALNENIXSoundControlAction.Resume:
                    MMSoundManager.Instance.ResumeSound(sound.Source);
                    break;
                case TALNENIXSoundControlAction.Free:
                    MMSoundManager.Instance.FreeSound(sound.Source);
                    break;
            }
        }
    }
}
