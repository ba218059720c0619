/*
 * Extends the base sound manager with a custom pool, a per-clip cap on simultaneous instances,
 * reuse of Music-track sources by ID or clip, and R3 timers that free finished one-shot sounds. A
 * periodic sweep also frees sources that finished while still active. A mute layer sits on top of
 * playback: a per-ID mute takes precedence over a track mute, a muted track can list IDs that stay
 * audible, and all mute state is cleared when the active scene changes. PlaySound is the hub: it
 * enforces the cap, picks a reusable source, delegates to the base, then schedules the timer and
 * applies mute and a descriptive name. Pending timers are tracked per AudioSource in
 * _activeSubscriptions and cancelled whenever a source is freed or rescheduled.
 */
using TALNENIX.Common;
using Cysharp.Threading.Tasks;
using Dradaria;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

namespace TALNENIX.Manager
{
    public class TALNENIXSoundManager : MMSoundManager
    {
        /// <summary>
        /// Replaced on every OnEnable and disposed in OnDisable, so only one sweep runs at a time.
        /// </summary>
        private System.IDisposable _sweepSubscription;

        protected override void InitializeSoundManager()
        {
            // Assigned before the base call so that any use of _pool during base initialization
            // sees the custom pool type.
            _pool = new TALNENIXSoundManagerAudioPool();
            base.InitializeSoundManager();
        }

        public override void FreeSound(AudioSource source)
        {
            if (source == null)
            {
                return;
            }

            // Cancels the pending auto-free timer first, so it cannot fire later against a source
            // that has gone back to the pool and been reused.
            CleanupSubscription(source);

            // 풀로 돌아가더라도 mute 가 남아 있으면 다음 재생에서 무음이 된다.
            // FreeSound 는 어디서 호출되든 mute 해제를 보장한다.
            source.mute = false;
            source.Stop();

            // The pool type set in InitializeSoundManager returns false only for a null source,
            // which is rejected above. When it returns false, the source's GameObject is destroyed
            // instead.
            if (!_pool.FreeSound(source))
            {
                Object.Destroy(source.gameObject);
            }
        }

        // --- Mute State Management ---
        private readonly System.Collections.Generic.Dictionary<MMSoundManagerTracks, TrackMuteState> _trackMuteStates
            = new System.Collections.Generic.Dictionary<MMSoundManagerTracks, TrackMuteState>();

        /// <summary>
        /// Only true is ever stored: unmuting removes the key. Therefore a present key always means
        /// explicitly muted.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, bool> _idMuteStates = new System.Collections.Generic.Dictionary<int, bool>();

        /// <summary>
        /// A track is muted exactly when it has an entry; the IDs in ExceptedIds stay audible on
        /// that muted track.
        /// </summary>
        private class TrackMuteState
        {
            public readonly System.Collections.Generic.HashSet<int> ExceptedIds = new System.Collections.Generic.HashSet<int>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            StartAutoRecycleSweep();
            SceneManager.activeSceneChanged += HandleActiveSceneChanged;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _sweepSubscription?.Dispose();
            _sweepSubscription = null;
            SceneManager.activeSceneChanged -= HandleActiveSceneChanged;
        }

        /// <summary>
        /// Counts only sources that are playing this clip on an active object. A null clip counts
        /// as zero.
        /// </summary>
        private int GetPlayingInstancesCount(AudioClip clip)
        {
            if (clip == null)
            {
                return 0;
            }

            var count = 0;
            for (var i = 0; i < _sounds.Count; i++)
            {
                var source = _sounds[i].Source;
                if (source == null)
                {
                    continue;
                }

                var soundObject = source.gameObject;
                if (source.clip == clip && source.isPlaying && soundObject != null && soundObject.activeInHierarchy)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Uses timeSamples, the playback position within the clip, as the age of each instance.
        /// With minLifeBeforeSteal 0.06 and instances at 0.02 s, 0.05 s and 0.5 s, the 0.5 s one is
        /// chosen. If all three were under 0.06 s, the highest position still wins. Returns -1 when
        /// no source plays the clip.
        /// </summary>
        private int GetOldestPlayingSoundIndex(AudioClip clip)
        {
            var oldestIndex = -1;
            var maxTimeSamples = -1;
            var stableIndex = -1;
            var stableMaxTimeSamples = -1;

            for (var i = 0; i < _sounds.Count; i++)
            {
                var source = _sounds[i].Source;
                if (source == null || source.clip != clip || !source.isPlaying) continue;

                var timeSamples = source.timeSamples;
                if (timeSamples > maxTimeSamples)
                {
                    maxTimeSamples = timeSamples;
                    oldestIndex = i;
                }

                // 최소 수명을 넘긴 후보를 우선 고르고,
                // 전부 짧으면 가장 오래된 것을 고른다.
                if (source.time >= minLifeBeforeSteal && timeSamples > stableMaxTimeSamples)
                {
                    stableMaxTimeSamples = timeSamples;
                    stableIndex = i;
                }
            }

            return stableIndex >= 0 ? stableIndex : oldestIndex;
        }

        public override void FreeAllSoundsButPersistent()
        {
            // FreeSound already cancels each freed source's timer; the second pass below disposes
            // the timers left on sources that are not marked persistent.
            for (var i = 0; i < _sounds.Count; i++)
            {
                var sound = _sounds[i];
                if (!sound.Persistent && sound.Source != null)
                {
                    FreeSound(sound.Source);
                }
            }

            // Keys are collected first because removing entries from a dictionary while
            // enumerating it throws.
            var subscriptionsToRemove = new System.Collections.Generic.List<AudioSource>();
            foreach (var kvp in _activeSubscriptions)
            {
                var audioSource = kvp.Key;
                var isPersistent = false;

                foreach (var sound in _sounds)
                {
                    if (sound.Source == audioSource && sound.Persistent)
                    {
                        isPersistent = true;
                        break;
                    }
                }

                if (!isPersistent)
                {
                    kvp.Value.Dispose();
                    subscriptionsToRemove.Add(audioSource);
                }
            }

            foreach (var audioSource in subscriptionsToRemove)
            {
                _activeSubscriptions.Remove(audioSource);
            }
        }

        /// <summary>
        /// Hands out the manager's own list, so callers see live contents and any change they make
        /// affects the manager.
        /// </summary>
        public System.Collections.Generic.List<MMSoundManagerSound> GetAllSounds()
        {
            return _sounds;
        }

        public override void FreeAllSounds()
        {
            // Keys are copied because CleanupSubscription removes entries from the dictionary
            // being iterated.
            var audioSources = new System.Collections.Generic.List<AudioSource>(_activeSubscriptions.Keys);
            foreach (var audioSource in audioSources)
            {
                CleanupSubscription(audioSource);
            }

            _activeSubscriptions.Clear();
            base.FreeAllSounds();
        }


        /// <summary>
        /// Forwards to the full overload so that options-based calls get the same cap, reuse, timer
        /// and mute handling.
        /// </summary>
        public override AudioSource PlaySound(AudioClip audioClip, MMSoundManagerPlayOptions options)
        {
            return PlaySound(
                audioClip,
                options.MmSoundManagerTrack, options.Location, options.Loop, options.Volume,
                options.ID, options.Fade, options.FadeInitialVolume, options.FadeDuration,
                options.FadeTween, options.Persistent, options.RecycleAudioSource,
                options.AudioGroup, options.Pitch, options.PanStereo, options.SpatialBlend,
                options.SoloSingleTrack, options.SoloAllTracks, options.AutoUnSoloOnEnd,
                options.BypassEffects, options.BypassListenerEffects, options.BypassReverbZones,
                options.Priority, options.ReverbZoneMix, options.DopplerLevel, options.Spread,
                options.RolloffMode, options.MinDistance, options.MaxDistance,
                options.DoNotAutoRecycleIfNotDonePlaying, options.PlaybackTime,
                options.PlaybackDuration, options.AttachToTransform, options.UseSpreadCurve,
                options.SpreadCurve, options.UseCustomRolloffCurve, options.CustomRolloffCurve,
                options.UseSpatialBlendCurve, options.SpatialBlendCurve, options.UseReverbZoneMixCurve,
                options.ReverbZoneMixCurve);
        }

        public override AudioSource PlaySound(AudioClip audioClip, MoreMountains.Tools.MMSoundManager.MMSoundManagerTracks mmSoundManagerTrack,
            Vector3 location, bool loop = false, float volume = 1f, int ID = 0, bool fade = false,
            float fadeInitialVolume = 0f, float fadeDuration = 1f,
            MMTweenType fadeTween = null, bool persistent = false, AudioSource recycleAudioSource = null,
            AudioMixerGroup audioGroup = null, float pitch = 1f, float panStereo = 0f,
            float spatialBlend = 0f, bool soloSingleTrack = false,
            bool soloAllTracks = false, bool autoUnSoloOnEnd = false, bool bypassEffects = false,
            bool bypassListenerEffects = false, bool bypassReverbZones = false, int priority = 128,
            float reverbZoneMix = 1f,
            float dopplerLevel = 1, int spread = 0, AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic,
            float minDistance = 1,
            float maxDistance = 500, bool doNotAutoRecycleIfNotDonePlaying = false, float playbackTime = 0f,
            float playbackDuration = 0f, Transform attachToTransform = null,
            bool useSpreadCurve = false, AnimationCurve spreadCurve = null, bool useCustomRolloffCurve = false,
            AnimationCurve customRolloffCurve = null, bool useSpatialBlendCurve = false,
            AnimationCurve spatialBlendCurve = null, bool useReverbZoneMixCurve = false,
            AnimationCurve reverbZoneMixCurve = null)
        {
            // The cap is enforced before a source is chosen, so a stolen instance can be freed
            // before the new one starts.
            if (audioClip != null)
            {
                ManageSoundInstances(audioClip);
            }

            // Returns non-null only on the Music track. A found source is stopped and replaces any
            // recycle source the caller passed.
            var reuse = FindReusableAudioSource(audioClip, mmSoundManagerTrack, ID);

            if (reuse != null)
            {
                if (reuse.isPlaying)
                {
                    reuse.Stop();
                }

                recycleAudioSource = reuse;
            }

            // 풀에서 꺼낸 소스가 다른 클립을 재생 중이면 재사용 전에 풀로 돌려보낸다.
            var pooledSource = _pool.GetAvailableAudioSource(PoolCanExpand, transform);
            if (pooledSource != null)
            {
                if (pooledSource.isPlaying && pooledSource.clip != audioClip)
                {
                    D.Log("Pool 오디오 소스 재사용 전 중지: " + pooledSource.clip?.name + " -> " + audioClip?.name);
                }
                // Resets the pooled source: it is stopped, unmuted, rewound, reparented and
                // deactivated before the base call picks a source.
                _pool.FreeSound(pooledSource);
            }

            var soundRef = base.PlaySound(audioClip, mmSoundManagerTrack, location, loop, volume, ID, fade,
                fadeInitialVolume, fadeDuration, fadeTween, persistent, recycleAudioSource, audioGroup, pitch,
                panStereo, spatialBlend, soloSingleTrack, soloAllTracks, autoUnSoloOnEnd, bypassEffects,
                bypassListenerEffects, bypassReverbZones, priority, reverbZoneMix, dopplerLevel, spread, rolloffMode,
                minDistance, maxDistance, doNotAutoRecycleIfNotDonePlaying, playbackTime, playbackDuration,
                attachToTransform, useSpreadCurve, spreadCurve, useCustomRolloffCurve, customRolloffCurve,
                useSpatialBlendCurve, spatialBlendCurve, useReverbZoneMixCurve, reverbZoneMixCurve);

            // 기존 코루틴 정리
            if (soundRef != null && !loop && recycleAudioSource == null)
            {
                // Only non-looping sounds on a fresh source get a timer. Looping and recycled
                // sources are left to explicit frees or the sweep.
                StopAutoDisableCoroutine(soundRef);
            }

            // R3로 자동 비활성화 스케줄링
            if (soundRef != null && !loop && recycleAudioSource == null)
            {
                ScheduleAutoDisableWithR3(soundRef, audioClip, doNotAutoRecycleIfNotDonePlaying, playbackTime,
                    playbackDuration, pitch);
            }

            // Mute is applied after the base call, so a pooled or recycled source takes the
            // current mute policy rather than a leftover value.
            if (soundRef != null)
            {
                // Explicit mute overrides take precedence over track defaults
                ApplyMuteState(soundRef, mmSoundManagerTrack, ID);

                // 재생 소스의 gameObject 이름을 clip 이름과 트랙 정보로 설정 (RecycleAudioSource 경로도 포함)
                var clipName = soundRef.clip != null ? soundRef.clip.name : "Unknown";
                var trackName = mmSoundManagerTrack.ToString();
                // For example, a clip named Hit on the Sfx track with ID 0 becomes "Hit
                // [Track:Sfx] [ID:0]".
                soundRef.gameObject.name = $"{clipName} [Track:{trackName}] [ID:{ID}]";
            }

            return soundRef;
        }

        /// <summary>
        /// On the Music track, a nonzero ID match returns at once. Otherwise the first source
        /// already holding the same clip is returned. ID 0 never matches by ID.
        /// </summary>
        public AudioSource FindReusableAudioSource(AudioClip audioClip, MMSoundManagerTracks track, int id)
        {
            AudioSource clipMatched = null;

            if (track != MMSoundManagerTracks.Music)
            {
                return null;
            }

            for (var i = 0; i < _sounds.Count; i++)
            {
                var sound = _sounds[i];
                var source = sound.Source;
                if (source == null)
                {
                    continue;
                }

                if (sound.Track != track)
                {
                    continue;
                }

                if (id != 0 && sound.ID == id)
                {
                    return source;
                }

                if (clipMatched == null && audioClip != null && source.clip == audioClip)
                {
                    clipMatched = source;
                }
            }

            return clipMatched;
        }

    // --- Public track-level mute API (exposed on TALNENIXSoundManager; not inheriting MMSoundManager)
    public void SetTrackMuteState(MMSoundManagerTracks track, bool mute, System.Collections.Generic.IEnumerable<int> exceptedIds = null)
        {
            // Each mute call replaces the exception list instead of merging into it. Unmuting
            // drops the whole track entry, exceptions included. Either way, the result is pushed
            // onto sounds already registered on that track.
            if (mute)
            {
                if (!_trackMuteStates.TryGetValue(track, out var state))
                {
                    state = new TrackMuteState();
                    _trackMuteStates[track] = state;
                }

                state.ExceptedIds.Clear();

                if (exceptedIds != null)
                {
                    foreach (var id in exceptedIds)
                    {
                        state.ExceptedIds.Add(id);
                    }
                }
            }
            else
            {
                _trackMuteStates.Remove(track);
            }

            ApplyTrackStateToPlayingSounds(track);
        }

        public void SetSoundMuteState(int id, bool mute)
        {
            // ID 0 is treated as no ID; without this guard every untagged sound would match.
            if (id == 0)
            {
                return; // id 0 means "no explicit id" and would be ambiguous
            }

            if (mute)
            {
                _idMuteStates[id] = true;
            }
            else
            {
                _idMuteStates.Remove(id);
            }

            ApplyIdStateToPlayingSounds(id);
        }

        private void ApplyTrackStateToPlayingSounds(MMSoundManagerTracks track)
        {
            for (var i = 0; i < _sounds.Count; i++)
            {
                var sound = _sounds[i];
                if (sound.Source == null || sound.Track != track)
                {
                    continue;
                }

                sound.Source.mute = DetermineMuteState(sound.Track, sound.ID);
            }
        }

        private void ApplyIdStateToPlayingSounds(int id)
        {
            for (var i = 0; i < _sounds.Count; i++)
            {
                var sound = _sounds[i];
                if (sound.Source == null || sound.ID != id)
                {
                    continue;
                }

                sound.Source.mute = DetermineMuteState(sound.Track, sound.ID);
            }
        }

        private void ApplyMuteState(AudioSource source, MMSoundManagerTracks track, int id)
        {
            if (source == null)
            {
                return;
            }

            source.mute = DetermineMuteState(track, id);
        }

        /// <summary>
        /// Precedence is explicit ID mute, then track exception, then track mute, then unmuted. Say
        /// Music is muted with exceptions {7}: ID 7 plays, ID 3 and ID 0 are muted. After
        /// SetSoundMuteState(7, true), ID 7 is muted too.
        /// </summary>
        private bool DetermineMuteState(MMSoundManagerTracks track, int id)
        {
            if (id != 0 && _idMuteStates.TryGetValue(id, out var explicitMute))
            {
                return explicitMute;
            }

            if (_trackMuteStates.TryGetValue(track, out var trackState))
            {
                if (id != 0 && trackState.ExceptedIds.Contains(id))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Besides dropping both policies, every registered source is unmuted, since muted flags on
        /// sources would otherwise outlive the cleared state.
        /// </summary>
        private void ClearMuteStates()
        {
            _trackMuteStates.Clear();
            _idMuteStates.Clear();

            for (var i = 0; i < _sounds.Count; i++)
            {
                var sound = _sounds[i];
                if (sound.Source == null)
                {
                    continue;
                }

                sound.Source.mute = false;
            }
        }

        private void HandleActiveSceneChanged(Scene previousScene, Scene newScene)
        {
            ClearMuteStates();
        }
        
        /// <summary>
        /// Holds at most one pending timer or next-frame check per source; each new schedule
        /// disposes the previous one.
        /// </summary>
        private System.Collections.Generic.Dictionary<AudioSource, System.IDisposable> _activeSubscriptions
            = new System.Collections.Generic.Dictionary<AudioSource, System.IDisposable>();

        /// <summary>
        /// With the value 3, a new play of a clip that already has 3 active instances frees at
        /// least one first.
        /// </summary>
        [SerializeField] private int maxSameSoundInstances = 3;

        /// <summary>
        /// Seconds; StartAutoRecycleSweep converts this to a frame count.
        /// </summary>
        [SerializeField] private float autoRecycleSweepInterval = 0.5f;

        // 최소 수명을 넘긴 소리를 먼저 고르고, 전부 짧으면 가장 오래된 것을 고른다.
        [SerializeField] private float minLifeBeforeSteal = 0.06f;

        private void StartAutoRecycleSweep()
        {
            _sweepSubscription?.Dispose();
            _sweepSubscription = null;

            // With no target frame rate set, 0.5 s becomes round(0.5 × 60) = 30 frames; at a
            // target of 30 it becomes 15. The count is never below 1.
            var frameRate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60f;
            var intervalFrames = Mathf.Max(1, Mathf.RoundToInt(autoRecycleSweepInterval * frameRate));

            // Bound to destroyCancellationToken, so the sweep also ends when the manager is
            // destroyed.
            _sweepSubscription = Observable.IntervalFrame(intervalFrames, UnityFrameProvider.Update, destroyCancellationToken)
                .Subscribe(_ =>
                {
                    for (var i = 0; i < _sounds.Count; i++)
                    {
                        var sound = _sounds[i];
                        var source = sound.Source;
                        // Only non-persistent, non-looping, active sources that have finished
                        // playing are freed. Inactive sources are already in the pool, and
                        // paused sources keep their playback position so they are skipped.
                        if (source == null || sound.Persistent || source.loop || source.isPlaying ||
                            !source.gameObject.activeSelf || source.timeSamples > 0)
                        {
                            continue;
                        }

                        // FreeSound also cancels any timer still registered for this source.
                        FreeSound(source);
                    }
                });
        }

        // --- Helper Methods ---
        private void StopAutoDisableCoroutine(AudioSource audioSource)
        {
            CleanupSubscription(audioSource);
        }

        /// <summary>
        /// Timer length is playbackDuration when positive, otherwise the clip time remaining after
        /// playbackTime, divided by the absolute pitch floored at 0.01. A 2 s clip started at 0.5 s
        /// with pitch 1.5 is freed after (2 − 0.5) / 1.5 = 1 s. Pitch 0 gives a divisor of 0.01,
        /// not a division by zero.
        /// </summary>
        private void ScheduleAutoDisableWithR3(AudioSource audioSource, AudioClip originalClip, bool doNotAutoRecycleIfNotDonePlaying, float playbackTime, float playbackDuration, float pitch)
        {
            if (audioSource == null || originalClip == null) return;

            CleanupSubscription(audioSource);

            var clampedPitch = Mathf.Max(Mathf.Abs(pitch), 0.01f);
            var duration = playbackDuration > 0
                ? playbackDuration
                : Mathf.Max(originalClip.length - Mathf.Max(playbackTime, 0f), 0f);

            var subscription = Observable.Timer(System.TimeSpan.FromSeconds(duration / clampedPitch),
                    UnityTimeProvider.Update, destroyCancellationToken)
                .Subscribe(_ =>
                {
                    try
                    {
                        // A source that is gone, has changed clip, or has already stopped only
                        // loses its timer. It is not freed here; the sweep handles stopped ones.
                        if (audioSource == null || audioSource.clip != originalClip || !audioSource.isPlaying)
                        {
                            CleanupSubscription(audioSource);
                            return;
                        }

                        // Without the flag, the source is freed when the timer ends even if it is
                        // still sounding. With the flag, the check is moved to a later point.
                        if (doNotAutoRecycleIfNotDonePlaying)
                        {
                            if (!audioSource.isPlaying)
                            {
                                FreeSound(audioSource);
                            }
                            else
                            {
                                RescheduleCheck(audioSource, originalClip);
                            }
                        }
                        else
                        {
                            FreeSound(audioSource);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any exception is logged and the source's timer entry is dropped so it
                        // does not stay registered.
                        Dradaria.D.LogError("Error in ScheduleAutoDisableWithR3: " + ex.Message);
                        CleanupSubscription(audioSource);
                    }
                });

            // Stored under the source so that FreeSound, a replay or a reschedule can cancel it.
            _activeSubscriptions[audioSource] = subscription;
        }

        /// <summary>
        /// Safe to call repeatedly; a source with no entry is simply ignored.
        /// </summary>
        private void CleanupSubscription(AudioSource audioSource)
        {
            if (audioSource == null) return;

            if (_activeSubscriptions.TryGetValue(audioSource, out var subscription))
            {
                subscription?.Dispose();

                _activeSubscriptions.Remove(audioSource);
            }
        }

        /// <summary>
        /// Waits one frame, then schedules a new timer from the current position. A 3 s clip at 2.4
        /// s with pitch 1 gets a 0.6 s timer, and the flag stays on.
        /// </summary>
        private void RescheduleCheck(AudioSource audioSource, AudioClip originalClip)
        {
            if (audioSource == null) return;

            CleanupSubscription(audioSource);

            var subscription = Observable.NextFrame(destroyCancellationToken)
                .Subscribe(_ =>
                {
                    if (audioSource != null && audioSource.isPlaying && audioSource.clip == originalClip)
                    {
                        ScheduleAutoDisableWithR3(audioSource, originalClip, true, audioSource.time, 0f, audioSource.pitch);
                        return;
                    }

                    CleanupSubscription(audioSource);
                });

            _activeSubscriptions[audioSource] = subscription;
        }

        // --- Additional Methods ---
        private void ManageSoundInstances(AudioClip audioClip)
        {
            // Counts down from the current count, freeing one instance per step until fewer than
            // the cap remain. With a cap of 3 and 4 playing, two are freed, so the new sound
            // brings the total back to 3. Freed sources stop playing and are not picked again.
            for (int i = GetPlayingInstancesCount(audioClip); i >= maxSameSoundInstances; i--)
            {
                var soundIndex = GetOldestPlayingSoundIndex(audioClip);

                // Stops when no candidate is found, which ends the loop even if the count was
                // stale.
                if (soundIndex < 0 || soundIndex >= _sounds.Count)
                {
                    break;
                }

                var sound = _sounds[soundIndex];
                if (sound.Source == null)
                {
                    break;
                }

                D.Log($"FreeSound: {sound.Source.name} (playing: {i})");

                FreeSound(sound.Source);
            }
        }
    }
}
