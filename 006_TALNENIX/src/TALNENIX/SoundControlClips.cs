/*
 * Controls MMSoundManager sounds from a Timeline track and acts only in play mode. Each clip
 * copies its settings onto a SoundControlBehavior. For every input with weight, the mixer either
 * plays the clip's AudioClip through MMSoundManager, or finds sounds already playing on the chosen
 * MMSoundManager track and acts on their AudioSources. Those sounds are all sounds on the track,
 * the one with a matching ID, or those playing the given AudioClip. clipExecuted is the state
 * shared between the mixer and the clip behaviours: it is cleared at graph start and on any frame
 * a clip has no weight. The track labels each clip from its action and target.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace TALNENIX
{
    /// <summary>
    /// Play, and Stop with fade, run once per clip, guarded by clipExecuted. Every other action runs
    /// again on every frame the clip has weight, so Mute, Pause or a Stop without fade keep being
    /// applied for the whole clip.
    /// </summary>
    public class SoundControlMixerBehavior : PlayableBehaviour
    {
        // 초기화: 재생 시작 시 모든 clipExecuted 플래그 리셋
        public override void OnGraphStart(Playable playable)
        {
            // Clearing the flags when the graph starts lets a timeline that is played again re-run
            // its Play and faded Stop clips.
            int inputCount = playable.GetInputCount();
            for (int i = 0; i < inputCount; i++)
            {
                ScriptPlayable<SoundControlBehavior> inputPlayable =
                    (ScriptPlayable<SoundControlBehavior>)playable.GetInput(i);
                SoundControlBehavior input = inputPlayable.GetBehaviour();
                if (input != null)
                {
                    input.clipExecuted = false;
                }
            }
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            // No editor preview: outside play mode the mixer neither plays nor controls any sound.
            if (!Application.isPlaying)
            {
                return;
            }

            int inputCount = playable.GetInputCount();

            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                ScriptPlayable<SoundControlBehavior> inputPlayable =
                    (ScriptPlayable<SoundControlBehavior>)playable.GetInput(i);
                SoundControlBehavior input = inputPlayable.GetBehaviour();

                // A clip counts as active whenever its weight is above 0. The else branch clears
                // the flag once it drops to 0, so scrubbing back into a clip, or replaying it,
                // plays it again.
                if (inputWeight > 0f)
                {
                    // Play 동작은 clipExecuted 플래그로 중복 실행 방지
                    if (input.action == SoundControlBehavior.SoundControlAction.Play)
                    {
                        if (input.clipExecuted)
                        {
                            continue; // 이미 실행됨
                        }

                        // preventReplay가 true일 때: 동일 사운드(AudioClip)가 이미 재생 중인지 확인
                        if (input.preventReplay)
                        {
                            // When audioClip is null, FindSoundsByClip returns an empty list, so
                            // preventReplay has no effect on a clip without an AudioClip.
                            List<MMSoundManagerSound> currentSounds = FindSoundsByClip(input.audioClip, input.mmSoundManagerTrack);
                            if (currentSounds.Count > 0)
                            {
                                // 이미 재생 중이므로 재생 시도하지 않고 실행 완료 표시
                                input.clipExecuted = true;
                                continue;
                            }
                        }
                        
                        // Play 동작은 MMSoundManager에 AudioClip과 재생 옵션을 넘겨 직접 재생
                        MMSoundManager.Instance.PlaySound(
                            input.audioClip, 
                            input.mmSoundManagerTrack, 
                            Vector3.zero, 
                            input.loop, 
                            input.volume, 
                            input.ID, 
                            input.fade, 
                            input.fadeInitialVolume, 
                            input.fadeDuration, 
                            input.fadeTween);

                        input.clipExecuted = true;
                        continue;
                    }

                    // Stop 동작은 별도 처리
                    if (input.action == SoundControlBehavior.SoundControlAction.Stop)
                    {
                        // Only a faded Stop is one-shot. Its flag is set even when no sound
                        // matched, so a faded Stop that found nothing does not retry later in the
                        // same clip.
                        if (input.fade && input.clipExecuted)
                        {
                            continue;
                        }

                        ProcessStopAction(input);
                        input.clipExecuted = true;
                        continue;
                    }

                    // Play and Stop never reach this switch because both branches above end in
                    // continue.
                    switch (input.action)
                    {
                        case SoundControlBehavior.SoundControlAction.Pause:
                        case SoundControlBehavior.SoundControlAction.Resume:
                        case SoundControlBehavior.SoundControlAction.Mute:
                        case SoundControlBehavior.SoundControlAction.Unmute:
                        case SoundControlBehavior.SoundControlAction.Free:
                            ProcessControlAction(input);
                            break;
                    }
                }
                else
                {
                    input.clipExecuted = false;
                }
            }
        }

        // 사운드 제어 처리 (Stop 제외)
        private void ProcessControlAction(SoundControlBehavior input)
        {
            // Chooses which playing sounds the action applies to, by target mode. All three modes
            // search only the track given by mmSoundManagerTrack.
            switch (input.targetMode)
            {
                case SoundControlBehavior.SoundTargetMode.AllSoundsOnTrack:
                    List<MMSoundManagerSound> allSounds =
                        MMSoundManager.Instance.GetSoundsPlaying(input.mmSoundManagerTrack);
                    foreach (var sound in allSounds)
                    {
                        PerformActionOnSound(sound.Source, input);
                    }

                    break;

                case SoundControlBehavior.SoundTargetMode.ByID:
                    // This is null when ID is 0 or no playing sound has that ID.
                    // PerformActionOnSound then gets a null source and does nothing.
                    MMSoundManagerSound? foundSound = FindSoundByID(input.ID, input.mmSoundManagerTrack);
                    
                    PerformActionOnSound(foundSound?.Source, input);
                    
                    break;

                case SoundControlBehavior.SoundTargetMode.ByClip:
                    List<MMSoundManagerSound> matchingSounds =
                        FindSoundsByClip(input.audioClip, input.mmSoundManagerTrack);
                    foreach (var sound in matchingSounds)
                    {
                        PerformActionOnSound(sound.Source, input);
                    }

                    break;
            }
        }

        // Stop 동작 전용 처리 (ID 없이도 작동 가능)
        private void ProcessStopAction(SoundControlBehavior input)
        {
            switch (input.targetMode)
            {
                case SoundControlBehavior.SoundTargetMode.AllSoundsOnTrack:
                    List<MMSoundManagerSound> allSounds = MMSoundManager.Instance.GetSoundsPlaying(input.mmSoundManagerTrack);
                    if (allSounds.Count > 0)
                    {
                        foreach (var sound in allSounds)
                        {
                            PerformActionOnSound(sound.Source, input);
                        }
                    }
                    break;

                case SoundControlBehavior.SoundTargetMode.ByID:
                    MMSoundManagerSound? foundSound = FindSoundByID(input.ID, input.mmSoundManagerTrack);
                    // Same lookup as in ProcessControlAction: an ID of 0 or an ID that is not
                    // playing stops nothing.
                    PerformActionOnSound(foundSound?.Source, input);
                    break;

                case SoundControlBehavior.SoundTargetMode.ByClip:
                    List<MMSoundManagerSound> matchingSounds = FindSoundsByClip(input.audioClip, input.mmSoundManagerTrack);
                    if (matchingSounds.Count > 0)
                    {
                        foreach (var sound in matchingSounds)
                        {
                            PerformActionOnSound(sound.Source, input);
                        }
                    }
                    break;
            }
        }

        // MMSoundManager에서 ID로 사운드 찾기
        private MMSoundManagerSound? FindSoundByID(int id, MMSoundManager.MMSoundManagerTracks track)
        {
            // An ID of 0 means no ID, which matches the "No ID" label the track gives such clips.
            if (id == 0)
            {
                return null;
            }

            List<MMSoundManagerSound> allSounds = MMSoundManager.Instance.GetSoundsPlaying(track);
            // This returns the first match in GetSoundsPlaying order. If several sounds share an
            // ID, only that first one is affected.
            foreach (var sound in allSounds)
            {
                if (sound.ID == id)
                    return sound;
            }

            return null;
        }

        // AudioClip으로 해당하는 모든 사운드들 찾기
        private List<MMSoundManagerSound> FindSoundsByClip(AudioClip clip, MMSoundManager.MMSoundManagerTracks track)
        {
            // Always returns a new list, empty when clip is null or nothing matches. Matching
            // compares AudioClip references, so two different assets with the same audio do not
            // match.
            List<MMSoundManagerSound> result = new List<MMSoundManagerSound>();

            if (clip == null)
            {
                return result;
            }

            List<MMSoundManagerSound> allSounds = MMSoundManager.Instance.GetSoundsPlaying(track);
            foreach (var sound in allSounds)
            {
                if (sound.Source != null && sound.Source.clip == clip)
                {
                    result.Add(sound);
                }
            }

            return result;
        }

        // AudioSource에 대한 동작 수행
        private bool PerformActionOnSound(AudioSource source, SoundControlBehavior input)
        {
            // Sounds whose AudioSource is gone are skipped here, which is what lets callers pass
            // foundSound?.Source without checking it first.
            if (source == null)
            {
                return false;
            }

            switch (input.action)
            {
                case SoundControlBehavior.SoundControlAction.Stop:
                    if (input.fade)
                    {
                        // Fades from the source's current volume down to 0 over fadeDuration using
                        // fadeTween, instead of cutting the sound at once.
                        MMPersistentSingleton<MMSoundManager>.Instance.FadeSound(source, input.fadeDuration,
                            source.volume, 0f, input.fadeTween, true);
                    }
                    else
                    {
                        MMPersistentSingleton<MMSoundManager>.Instance.StopSound(source);
                    }

                    break;

                case SoundControlBehavior.SoundControlAction.Pause:
                    MMPersistentSingleton<MMSoundManager>.Instance.PauseSound(source);
                    break;

                case SoundControlBehavior.SoundControlAction.Resume:
                    MMPersistentSingleton<MMSoundManager>.Instance.ResumeSound(source);
                    break;

                case SoundControlBehavior.SoundControlAction.Mute:
                    // Mute and Unmute set AudioSource.mute directly rather than going through
                    // MMSoundManager.
                    source.mute = true;
                    break;

                case SoundControlBehavior.SoundControlAction.Unmute:
                    source.mute = false;
                    break;

                case SoundControlBehavior.SoundControlAction.Free:
                    MMPersistentSingleton<MMSoundManager>.Instance.FreeSound(source);
                    break;
            }

            return true;
        }

    }

    [Serializable]
    public class SoundControlBehavior : PlayableBehaviour
    {
        /// <summary>
        /// Play uses the clip's playback settings; every other action acts only on sounds that are
        /// already playing.
        /// </summary>
        public enum SoundControlAction
        {
            Play,
            Stop,
            Resume,
            Pause,
            Mute,
            Unmute,
            Free
        }

        /// <summary>
        /// Used by every action except Play, which always plays audioClip.
        /// </summary>
        public enum SoundTargetMode
        {
            AllSoundsOnTrack, // 지정된 트랙의 모든 사운드에 적용
            ByID, // 특정 ID로 식별된 사운드에 적용
            ByClip // 특정 AudioClip 에셋으로 식별된 사운드에 적용
        }

        public SoundControlAction action;
        public SoundTargetMode targetMode;

        // --- 재생 설정 ---

        public AudioClip audioClip;
        public MMSoundManager.MMSoundManagerTracks mmSoundManagerTrack;
        public bool loop;

        // --- 제어 대상 ---

        public int ID;

        // --- 페이드 옵션 ---

        public bool fade;

        /// <summary>
        /// Target volume for Play: with fade it is where the fade ends, and without fade it is the
        /// volume the sound plays at.
        /// </summary>
        public float volume = 1;

        public float
            fadeInitialVolume; // fade이면 재생 시 fadeInitialVolume에서 fadeDuration 동안 volume까지 증가

        /// <summary>
        /// Used both as the Play fade-in length and as the fade-out length of a faded Stop.
        /// </summary>
        public float fadeDuration = 1;
        public MMTweenType fadeTween;
        public bool preventReplay; // 동일한 사운드가 이미 재생 중이면 새로 재생하지 않음

        /// <summary>
        /// Reset in the mixer's OnGraphStart and while the clip has no weight. Only Play and Stop read or set it.
        /// </summary>
        [HideInInspector]
        public bool clipExecuted; // 이 clip이 이미 실행되었는지 추적 (Play 중복 방지)

    }

    /// <summary>
    /// Every field here mirrors one on SoundControlBehavior and is copied in CreatePlayable. A new
    /// setting must be added to both classes and copied there, or the mixer never sees it.
    /// </summary>
    public class SoundControlClip : PlayableAsset, ITimelineClipAsset
    {
        public SoundControlBehavior.SoundControlAction action;
        public SoundControlBehavior.SoundTargetMode targetMode;

        // 재생 설정
        public AudioClip audioClip;
        public MMSoundManager.MMSoundManagerTracks mmSoundManagerTrack;
        public bool loop;
        public float volume = 1;


        // 제어 대상
        public int ID;

        // 페이드 옵션
        public bool fade;
        public float fadeInitialVolume;
        public float fadeDuration = 1f;
        public MMTweenType fadeTween;
        public bool preventReplay; // 동일한 사운드가 이미 재생 중이면 새로 재생하지 않음

        public ClipCaps clipCaps
        {
            get { return ClipCaps.None; }
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<SoundControlBehavior>.Create(graph);
            var behaviour = playable.GetBehaviour();

            behaviour.action = this.action;
            behaviour.targetMode = this.targetMode;

            behaviour.audioClip = this.audioClip;
            behaviour.mmSoundManagerTrack = this.mmSoundManagerTrack;
            behaviour.loop = this.loop;
            behaviour.volume = this.volume;

            behaviour.ID = this.ID;

            behaviour.fade = this.fade;
            behaviour.fadeInitialVolume = this.fadeInitialVolume;
            behaviour.fadeDuration = this.fadeDuration;
            behaviour.fadeTween = this.fadeTween;
            behaviour.preventReplay = this.preventReplay;

            return playable;
        }
    }


    [TrackClipType(typeof(SoundControlClip))]
    [DisplayName("TALNENIX/Sound/Sound Control")]
    public class SoundControlTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            // Building the mixer also relabels every clip through ProcessClipAsset.
            var mixer = ScriptPlayable<SoundControlMixerBehavior>.Create(graph, inputCount);
            var clips = GetClips();
            foreach (var i in clips)
            {
                var clipAsset = (SoundControlClip)i.asset;
                ProcessClipAsset(clipAsset, i);
            }

            return mixer;
        }

        // 클립 에셋 처리
        private void ProcessClipAsset(SoundControlClip clipAsset, TimelineClip timelineClip)
        {
            string actionText = clipAsset.action.ToString();

            // Unity's bool conversion treats a missing or destroyed AudioClip as false. Example: a
            // clip named "Explosion" gives "Explosion (Play)", and no clip gives "Play (No Clip)".
            if (clipAsset.action == SoundControlBehavior.SoundControlAction.Play)
            {
                timelineClip.displayName = clipAsset.audioClip
                    ? clipAsset.audioClip.name + " (" + actionText + ")"
                    : "Play (No Clip)";
                return;
            }

            switch (clipAsset.targetMode)
            {
                case SoundControlBehavior.SoundTargetMode.ByID:
                    // Example: Stop with ID 5 gives "Stop (ID: 5)", and ID 0 gives "Stop (No ID)".
                    timelineClip.displayName = clipAsset.ID != 0
                        ? $"{actionText} (ID: {clipAsset.ID})"
                        : actionText + " (No ID)";
                    break;

                case SoundControlBehavior.SoundTargetMode.ByClip:
                    timelineClip.displayName = clipAsset.audioClip
                        ? actionText + " (" + clipAsset.audioClip.name + ")"
                        : actionText + " (No Clip)";
                    break;

                case SoundControlBehavior.SoundTargetMode.AllSoundsOnTrack:
                    // The label shows the MMSoundManager track enum name, for example "Mute
                    // (Sfx)".
                    timelineClip.displayName = $"{actionText} ({clipAsset.mmSoundManagerTrack})";
                    break;
            }
        }
    }
}
