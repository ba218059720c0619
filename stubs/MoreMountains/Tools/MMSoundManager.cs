// Stand-in for MoreMountains.Tools' sound manager: MMSoundManager (a persistent singleton holding
// a pool of AudioSources and the list of sounds it started, per-track volumes from its settings,
// stop/pause/mute/free per sound or track; fades are applied at once), MMSoundManagerAudioPool,
// MMSoundManagerSettingsSO/Settings, the play options and the sound events. Nothing sounds.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace MoreMountains.Tools
{
    public partial struct MMSoundManagerSound
    {
        public int ID;
        public MMSoundManager.MMSoundManagerTracks Track;
        public AudioSource Source;
        public bool Persistent;
    }

    public partial struct MMSoundManagerPlayOptions
    {
        public MMSoundManager.MMSoundManagerTracks MmSoundManagerTrack;
        public Vector3 Location;
        public bool Loop;
        public float Volume;
        public int ID;
        public bool Fade;
        public float FadeInitialVolume;
        public float FadeDuration;
        public MMTweenType FadeTween;
        public bool Persistent;
        public AudioSource RecycleAudioSource;
        public AudioMixerGroup AudioGroup;
        public float Pitch;
        public float PanStereo;
        public float SpatialBlend;
        public bool SoloSingleTrack;
        public bool SoloAllTracks;
        public bool AutoUnSoloOnEnd;
        public bool BypassEffects;
        public bool BypassListenerEffects;
        public bool BypassReverbZones;
        public int Priority;
        public float ReverbZoneMix;
        public float DopplerLevel;
        public int Spread;
        public AudioRolloffMode RolloffMode;
        public float MinDistance;
        public float MaxDistance;
        public bool DoNotAutoRecycleIfNotDonePlaying;
        public float PlaybackTime;
        public float PlaybackDuration;
        public Transform AttachToTransform;
        public bool UseSpreadCurve;
        public AnimationCurve SpreadCurve;
        public bool UseCustomRolloffCurve;
        public AnimationCurve CustomRolloffCurve;
        public bool UseSpatialBlendCurve;
        public AnimationCurve SpatialBlendCurve;
        public bool UseReverbZoneMixCurve;
        public AnimationCurve ReverbZoneMixCurve;

        public static MMSoundManagerPlayOptions Default => new MMSoundManagerPlayOptions
        {
            MmSoundManagerTrack = MMSoundManager.MMSoundManagerTracks.Sfx, Volume = 1f, FadeDuration = 1f, Pitch = 1f, Priority = 128,
            ReverbZoneMix = 1f, DopplerLevel = 1f, RolloffMode = AudioRolloffMode.Logarithmic, MinDistance = 1f, MaxDistance = 500f,
        };
    }

    public partial struct MMSoundManagerSoundPlayEvent
    {
        public delegate AudioSource Delegate(AudioClip clip, MMSoundManagerPlayOptions options);

        static event Delegate OnEvent;

        public static void Register(Delegate callback) => OnEvent += callback;
        public static void Unregister(Delegate callback) => OnEvent -= callback;
        public static AudioSource Trigger(AudioClip clip, MMSoundManagerPlayOptions options) => OnEvent?.Invoke(clip, options);
    }

    public enum MMSoundManagerEventTypes { SettingsLoaded }

    public partial struct MMSoundManagerEvent
    {
        public MMSoundManagerEventTypes EventType;

        public static void Trigger(MMSoundManagerEventTypes eventType) => MMEventManager.TriggerEvent(new MMSoundManagerEvent { EventType = eventType });
    }

    [Serializable]
    public partial class MMSoundManagerSettings
    {
        public bool OverrideMixerSettings = true;
        public float MasterVolume = 1f;
        public float MusicVolume = 1f;
        public float SfxVolume = 1f;
        public float UIVolume = 1f;
        public bool MasterOn = true;
        public bool MusicOn = true;
        public bool SfxOn = true;
        public bool UIOn = true;
        public string MasterVolumeParameter = "MasterVolume";
        public string MusicVolumeParameter = "MusicVolume";
        public string SfxVolumeParameter = "SfxVolume";
        public string UIVolumeParameter = "UIVolume";
        public bool AutoLoad;
        public bool AutoSave;
    }

    public partial class MMSoundManagerSettingsSO : ScriptableObject
    {
        public MMSoundManagerSettings Settings = new MMSoundManagerSettings();

        /// <summary>
        /// Saving and loading do nothing in this stub, so settings do not persist between runs; the
        /// library's versions write and read them through its save-load manager.
        /// </summary>
        public virtual void SaveSoundSettings() { }
        public virtual void LoadSoundSettings() { }
        public virtual void ResetSoundSettings() => Settings = new MMSoundManagerSettings();

        /// <summary>The stand-in has no mixer: the volumes stay in Settings, where the manager reads them.</summary>
        public virtual void ApplyTrackVolumes() { }
    }

    public partial class MMSoundManagerAudioPool
    {
        protected List<AudioSource> _pool;

        public virtual void FillAudioSourcePool(int poolSize, Transform parent)
        {
            _pool ??= new List<AudioSource>();
            while (_pool.Count < poolSize) _pool.Add(CreateSource(parent));
        }

        static AudioSource CreateSource(Transform parent)
        {
            var go = new GameObject("MMAudioSourcePool_" + parent.childCount);
            go.transform.SetParent(parent);
            go.SetActive(false);
            return go.AddComponent<AudioSource>();
        }

        /// <summary>The first pooled source whose object is inactive, a new one if the pool may expand, or null.</summary>
        public virtual AudioSource GetAvailableAudioSource(bool poolCanExpand, Transform parent)
        {
            _pool ??= new List<AudioSource>();
            foreach (var source in _pool)
                if (source != null && !source.gameObject.activeInHierarchy) return source;
            if (!poolCanExpand) return null;
            var created = CreateSource(parent);
            _pool.Add(created);
            return created;
        }

        /// <summary>Stops a pooled source and deactivates its object; false if the source is not from this pool.</summary>
        public virtual bool FreeSound(AudioSource sourceToStop)
        {
            if (_pool == null || !_pool.Contains(sourceToStop)) return false;
            sourceToStop.Stop();
            sourceToStop.gameObject.SetActive(false);
            return true;
        }
    }

    public partial class MMSoundManager : MMPersistentSingleton<MMSoundManager>
    {
        public enum MMSoundManagerTracks { Sfx, Music, UI, Master }

        public MMSoundManagerSettingsSO settingsSo;
        public int AudioSourcePoolSize = 10;
        public bool PoolCanExpand = true;

        [NonSerialized] protected MMSoundManagerAudioPool _pool;
        [NonSerialized] protected List<MMSoundManagerSound> _sounds = new List<MMSoundManagerSound>();

        protected override void Awake()
        {
            base.Awake();
            if (_instance == this) InitializeSoundManager();
        }

        protected virtual void InitializeSoundManager()
        {
            _pool ??= new MMSoundManagerAudioPool();
            _pool.FillAudioSourcePool(AudioSourcePoolSize, transform);
            _sounds = new List<MMSoundManagerSound>();
            if (settingsSo == null) settingsSo = ScriptableObject.CreateInstance<MMSoundManagerSettingsSO>();
        }

        protected virtual void OnEnable() => MMSoundManagerSoundPlayEvent.Register(OnMMSoundManagerSoundPlayEvent);

        protected virtual void OnDisable() => MMSoundManagerSoundPlayEvent.Unregister(OnMMSoundManagerSoundPlayEvent);

        protected virtual AudioSource OnMMSoundManagerSoundPlayEvent(AudioClip clip, MMSoundManagerPlayOptions options) => PlaySound(clip, options);

        public virtual AudioSource PlaySound(AudioClip audioClip, MMSoundManagerPlayOptions options) =>
            PlaySound(audioClip, options.MmSoundManagerTrack, options.Location, options.Loop, options.Volume, options.ID, options.Fade,
                options.FadeInitialVolume, options.FadeDuration, options.FadeTween, options.Persistent, options.RecycleAudioSource,
                options.AudioGroup, options.Pitch, options.PanStereo, options.SpatialBlend, options.SoloSingleTrack, options.SoloAllTracks,
                options.AutoUnSoloOnEnd, options.BypassEffects, options.BypassListenerEffects, options.BypassReverbZones, options.Priority,
                options.ReverbZoneMix, options.DopplerLevel, options.Spread, options.RolloffMode, options.MinDistance, options.MaxDistance,
                options.DoNotAutoRecycleIfNotDonePlaying, options.PlaybackTime, options.PlaybackDuration, options.AttachToTransform,
                options.UseSpreadCurve, options.SpreadCurve, options.UseCustomRolloffCurve, options.CustomRolloffCurve,
                options.UseSpatialBlendCurve, options.SpatialBlendCurve, options.UseReverbZoneMixCurve, options.ReverbZoneMixCurve);

        /// <summary>Takes the recycled source, else a pooled one, else a new one; sets it up, starts it and
        /// records it in the sound list.</summary>
        public virtual AudioSource PlaySound(AudioClip clip, MMSoundManagerTracks track, Vector3 location,
            bool loop = false, float volume = 1f, int ID = 0, bool fade = false, float fadeInitialVolume = 0f, float fadeDuration = 1f,
            MMTweenType fadeTween = null, bool persistent = false, AudioSource recycleAudioSource = null, AudioMixerGroup audioGroup = null,
            float pitch = 1f, float panStereo = 0f, float spatialBlend = 0f, bool soloSingleTrack = false, bool soloAllTracks = false,
            bool autoUnSoloOnEnd = false, bool bypassEffects = false, bool bypassListenerEffects = false, bool bypassReverbZones = false,
            int priority = 128, float reverbZoneMix = 1f, float dopplerLevel = 1f, int spread = 0,
            AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic, float minDistance = 1f, float maxDistance = 500f,
            bool doNotAutoRecycleIfNotDonePlaying = false, float playbackTime = 0f, float playbackDuration = 0f,
            Transform attachToTransform = null, bool useSpreadCurve = false, AnimationCurve spreadCurve = null,
            bool useCustomRolloffCurve = false, AnimationCurve customRolloffCurve = null, bool useSpatialBlendCurve = false,
            AnimationCurve spatialBlendCurve = null, bool useReverbZoneMixCurve = false, AnimationCurve reverbZoneMixCurve = null)
        {
            // Of the options, only clip, track, location, loop, volume, pitch, ID, persistence,
            // the recycled source, playback time and the attached transform are used here. The
            // library's version also routes the source to the track's mixer group and applies
            // fade, solo, spatial and effect settings. It also frees a non-looping source once it
            // ends, which this stub does not do, so such a source keeps its pool slot until it is
            // freed by hand.
            if (clip == null) return null;
            if (_sounds == null) InitializeSoundManager();
            var source = recycleAudioSource;
            if (source == null) source = _pool.GetAvailableAudioSource(PoolCanExpand, transform);
            if (source == null)
            {
                var go = new GameObject("MMAudioSourceTempObject");
                go.transform.SetParent(transform);
                source = go.AddComponent<AudioSource>();
            }
            source.gameObject.SetActive(true);
            source.transform.position = location;
            if (attachToTransform != null)
            {
                var follow = source.gameObject.MMGetOrAddComponent<MMFollowTarget>();
                follow.Target = attachToTransform;
                follow.enabled = true;
            }
            source.clip = clip;
            source.loop = loop;
            source.pitch = pitch;
            source.volume = volume;
            source.Play();
            source.time = playbackTime;
            _sounds.RemoveAll(s => s.Source == source);
            _sounds.Add(new MMSoundManagerSound { ID = ID, Track = track, Source = source, Persistent = persistent });
            return source;
        }

        public virtual void FreeSound(AudioSource source)
        {
            if (source == null) return;
            source.Stop();
            if (!_pool.FreeSound(source)) Destroy(source.gameObject);
            _sounds.RemoveAll(s => s.Source == source);
        }

        public virtual void FreeAllSounds()
        {
            foreach (var sound in _sounds.ToArray())
                if (sound.Source != null) FreeSound(sound.Source);
            _sounds.Clear();
        }

        public virtual void FreeAllSoundsButPersistent()
        {
            foreach (var sound in _sounds.ToArray())
                if (!sound.Persistent && sound.Source != null) FreeSound(sound.Source);
            _sounds.RemoveAll(s => !s.Persistent);
        }

        public virtual void StopSound(AudioSource source)
        {
            if (source != null) source.Stop();
        }

        public virtual void PauseSound(AudioSource source)
        {
            if (source != null) source.Pause();
        }

        public virtual void ResumeSound(AudioSource source)
        {
            if (source != null) source.UnPause();
        }

        /// <summary>Fades are applied at once: the source takes the final volume.</summary>
        public virtual void FadeSound(AudioSource source, float duration, float initialVolume, float finalVolume, MMTweenType tweenType, bool freeAfterFade = false)
        {
            // The duration, initial volume and tween are ignored; the library's version moves the
            // volume from initial to final over the duration, and frees the source only after the
            // fade ends.
            if (source == null) return;
            source.volume = finalVolume;
            if (freeAfterFade) FreeSound(source);
        }

        public virtual AudioSource FindByClip(AudioClip clip)
        {
            foreach (var sound in _sounds)
                if (sound.Source != null && sound.Source.clip == clip) return sound.Source;
            return null;
        }

        public virtual List<MMSoundManagerSound> GetSoundsPlaying(MMSoundManagerTracks track) =>
            _sounds.FindAll(s => s.Track == track && s.Source != null && s.Source.isPlaying);

        public virtual void StopTrack(MMSoundManagerTracks track)
        {
            foreach (var sound in _sounds)
                if (sound.Track == track && sound.Source != null) sound.Source.Stop();
        }

        public virtual void MuteSoundsOnTrack(MMSoundManagerTracks track, bool mute)
        {
            foreach (var sound in _sounds)
                if (sound.Track == track && sound.Source != null) sound.Source.mute = mute;
        }

        public virtual void PauseAllSounds()
        {
            foreach (var sound in _sounds) PauseSound(sound.Source);
        }

        public virtual void PlayAllSounds()
        {
            foreach (var sound in _sounds) ResumeSound(sound.Source);
        }

        MMSoundManagerSettings Settings
        {
            get
            {
                if (settingsSo == null) settingsSo = ScriptableObject.CreateInstance<MMSoundManagerSettingsSO>();
                return settingsSo.Settings ??= new MMSoundManagerSettings();
            }
        }

        public virtual float GetTrackVolume(MMSoundManagerTracks track, bool mutedVolume = false)
        {
            // mutedVolume is ignored here; the library returns the volume stored from before the
            // track was muted when it is true.
            switch (track)
            {
                case MMSoundManagerTracks.Master: return Settings.MasterVolume;
                case MMSoundManagerTracks.Music: return Settings.MusicVolume;
                case MMSoundManagerTracks.Sfx: return Settings.SfxVolume;
                case MMSoundManagerTracks.UI: return Settings.UIVolume;
                default: return 1f;
            }
        }

        public virtual void SetTrackVolume(MMSoundManagerTracks track, float volume)
        {
            // Only the stored setting changes: no playing source's volume is touched and the value
            // is not clamped; the library's version also writes it to the track's audio mixer
            // parameter.
            switch (track)
            {
                case MMSoundManagerTracks.Master: Settings.MasterVolume = volume; break;
                case MMSoundManagerTracks.Music: Settings.MusicVolume = volume; break;
                case MMSoundManagerTracks.Sfx: Settings.SfxVolume = volume; break;
                case MMSoundManagerTracks.UI: Settings.UIVolume = volume; break;
            }
        }

        /// <summary>Fades are applied at once: the track takes the final volume.</summary>
        public virtual void FadeTrack(MMSoundManagerTracks track, float duration, float initialVolume = 0f, float finalVolume = 1f, MMTweenType tweenType = null) =>
            SetTrackVolume(track, finalVolume);

        public virtual void SetVolumeMusic(float newVolume) => SetTrackVolume(MMSoundManagerTracks.Music, newVolume);
        public virtual void SetVolumeSfx(float newVolume) => SetTrackVolume(MMSoundManagerTracks.Sfx, newVolume);
        public virtual void SetVolumeUI(float newVolume) => SetTrackVolume(MMSoundManagerTracks.UI, newVolume);

        public virtual void SaveSettings() => settingsSo?.SaveSoundSettings();
        public virtual void LoadSettings() => settingsSo?.LoadSoundSettings();
        public virtual void ResetSettings() => settingsSo?.ResetSoundSettings();
    }
}
