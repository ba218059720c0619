/*
 * Plays one clip when the component is enabled and another when it is disabled, through the
 * MoreMountains sound manager. Each change also stops a playing source of the other clip, so
 * enabling cuts off a lingering disable sound and disabling cuts off the enable sound. Both
 * directions share PlaySoundWithClip, which builds play options from the shared volume, pitch,
 * track and 3D position settings. Each direction has its own Invoke delay.
 */
using MoreMountains.Tools;
using UnityEngine;

public class SoundOnEnable : MonoBehaviour
{
    [Tooltip("OnEnable 시 재생할 사운드 클립")]
    public AudioClip enableSoundClip;
    
    [Tooltip("OnDisable 시 재생할 사운드 클립")]
    public AudioClip disableSoundClip;
    
    [Tooltip("사운드 볼륨 (0.0 ~ 1.0)")]
    public float volume = 1.0f;
    
    [Tooltip("사운드 피치 (0.1 ~ 3.0)")]
    public float pitch = 1.0f;
    
    [Tooltip("사운드 재생 위치 (null이면 카메라 위치)")]
    public Transform playPosition;
    
    [Tooltip("사운드 재생 옵션")]
    public MMSoundManager.MMSoundManagerTracks track = MMSoundManager.MMSoundManagerTracks.UI;
    
    [Tooltip("3D 사운드 여부")]
    public bool is3D = false;
    
    [Tooltip("사운드 재생 지연 시간 (초) - Enable용")]
    public float enableDelay = 0f;
    
    [Tooltip("사운드 재생 지연 시간 (초) - Disable용")]
    public float disableDelay = 0f;

    private void OnEnable()
    {
        PlayEnableSound();
        StopDisableSound();
    }

    private void OnDisable()
    {
        PlayDisableSound();
        StopEnableSound();
    }

    /// <summary>
    /// OnEnable 사운드 재생
    /// </summary>
    public void PlayEnableSound()
    {
        if (enableSoundClip == null)
        {
            return;
        }

        // With a positive delay the play is deferred by Invoke; a delay of zero or less plays at
        // once.
        if (enableDelay > 0f)
        {
            Invoke(nameof(PlayEnableSoundDelayed), enableDelay);
        }
        else
        {
            PlayEnableSoundDelayed();
        }
    }

    /// <summary>
    /// Enable 사운드 중지
    /// </summary>
    public void StopEnableSound()
    {
        if (enableSoundClip == null) return;

        // Only the single source returned for this clip is stopped on each call.
        var audioSource = MMSoundManager.Instance.FindByClip(enableSoundClip);
        if (audioSource != null)
        {
            MMSoundManager.Instance.StopSound(audioSource);
        }
    }

    /// <summary>
    /// OnDisable 사운드 재생
    /// </summary>
    public void PlayDisableSound()
    {
        if (disableSoundClip == null)
        {
            return;
        }

        if (disableDelay > 0f)
        {
            Invoke(nameof(PlayDisableSoundDelayed), disableDelay);
        }
        else
        {
            PlayDisableSoundDelayed();
        }
    }

    /// <summary>
    /// Disable 사운드 중지
    /// </summary>
    public void StopDisableSound()
    {
        if (disableSoundClip == null) return;

        var audioSource = MMSoundManager.Instance.FindByClip(disableSoundClip);
        if (audioSource != null)
        {
            MMSoundManager.Instance.StopSound(audioSource);
        }
    }

    private void PlayEnableSoundDelayed()
    {
        PlaySoundWithClip(enableSoundClip);
    }

    private void PlayDisableSoundDelayed()
    {
        PlaySoundWithClip(disableSoundClip);
    }

    private void PlaySoundWithClip(AudioClip clip)
    {
        // The clip is checked again here because a setter can clear it between the time an Invoke
        // is scheduled and the time the delayed play runs.
        if (clip == null)
        {
            return;
        }

        MMSoundManagerPlayOptions options = MMSoundManagerPlayOptions.Default;
        options.Volume = volume;
        options.Pitch = pitch;
        options.MmSoundManagerTrack = track;
        
        // When is3D is false, the location from the default options stays as it is.
        if (is3D)
        {
            if (playPosition != null)
            {
                options.Location = playPosition.position;
            }
            else
            {
                options.Location = transform.position;
            }
        }

        MMSoundManagerSoundPlayEvent.Trigger(clip, options);
    }

    /// <summary>
    /// Enable 사운드 클립 설정
    /// </summary>
    public void SetEnableSoundClip(AudioClip newSoundClip)
    {
        enableSoundClip = newSoundClip;
    }

    /// <summary>
    /// Disable 사운드 클립 설정
    /// </summary>
    public void SetDisableSoundClip(AudioClip newSoundClip)
    {
        disableSoundClip = newSoundClip;
    }

    /// <summary>
    /// 볼륨 설정
    /// </summary>
    public void SetVolume(float newVolume)
    {
        // Clamped to 0..1, the range in the tooltip; pitch is clamped to 0.1..3 in the same way.
        volume = Mathf.Clamp01(newVolume);
    }

    /// <summary>
    /// 피치 설정
    /// </summary>
    public void SetPitch(float newPitch)
    {
        pitch = Mathf.Clamp(newPitch, 0.1f, 3.0f);
    }
}
