/*
 * Plays a sound through the MoreMountains sound manager whenever the Button on the same GameObject
 * is clicked. Start hooks PlaySound onto onClick and OnDestroy unhooks it. PlaySound can defer the
 * real play with Invoke. Volume, pitch, track and, for 3D, position are copied into the play
 * options at the moment the sound fires.
 */
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SoundOnClick : MonoBehaviour
{
    [SerializeField] private Button button;
    
    [Tooltip("재생할 사운드 클립")]
    public AudioClip soundClip;
    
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
    
    [Tooltip("사운드 재생 지연 시간 (초)")]
    public float delay = 0f;

    private void Start()
    {
        if (button == null)
        {
            // Falls back to the required Button on this GameObject when none is assigned in the
            // inspector.
            button = GetComponent<Button>();
        }

        if (button != null)
        {
            button.onClick.AddListener(PlaySound);
        }
        else
        {
            D.LogError($"Button component not found on {gameObject.name}");
        }
    }

    public void PlaySound()
    {
        if (soundClip == null)
        {
            D.LogWarning($"Sound clip is null on {gameObject.name}");
            return;
        }

        // Each click schedules its own Invoke, so fast clicks during the delay queue several
        // plays. The clip is checked here, not when the delayed play fires.
        if (delay > 0f)
        {
            Invoke(nameof(PlaySoundDelayed), delay);
        }
        else
        {
            PlaySoundDelayed();
        }
    }

    private void PlaySoundDelayed()
    {
        MMSoundManagerPlayOptions options = MMSoundManagerPlayOptions.Default;
        options.Volume = volume;
        options.Pitch = pitch;
        options.MmSoundManagerTrack = track;
        
        // Without 3D, the location from the default options is left as it is.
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

        MMSoundManagerSoundPlayEvent.Trigger(soundClip, options);
    }

    /// <summary>
    /// 사운드 클립 설정
    /// </summary>
    public void SetSoundClip(AudioClip newSoundClip)
    {
        soundClip = newSoundClip;
    }

    /// <summary>
    /// 볼륨 설정
    /// </summary>
    public void SetVolume(float newVolume)
    {
        // The setters clamp their values, but values typed in the inspector are used as entered.
        volume = Mathf.Clamp01(newVolume);
    }

    /// <summary>
    /// 피치 설정
    /// </summary>
    public void SetPitch(float newPitch)
    {
        pitch = Mathf.Clamp(newPitch, 0.1f, 3.0f);
    }

    private void OnDestroy()
    {
        if (button != null)
        {
            button.onClick.RemoveListener(PlaySound);
        }
    }
}
