using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Pool that tolerates destroyed entries and double frees, and fully resets sources when they
    /// are returned.
    /// </summary>
    public class TALNENIXSoundManagerAudioPool : MMSoundManagerAudioPool
    {
        public override bool FreeSound(AudioSource sourceToStop)
        {
            if (sourceToStop == null)
            {
                return false;
            }

            // Destroyed entries are pruned during the scan. Returning true means the source was
            // accepted, whether or not it was already in the pool.
            EnsurePool();

            var alreadyAvailable = false;

            // Compact the pool and verify membership.
            for (var i = _pool.Count - 1; i >= 0; i--)
            {
                var candidate = _pool[i];
                if (candidate == null)
                {
                    _pool.RemoveAt(i);
                    continue;
                }

                if (candidate == sourceToStop)
                {
                    alreadyAvailable = true;
                    break;
                }
            }

            ResetAudioSource(sourceToStop);

            // This prevents duplicate entries when the same source is freed twice.
            if (!alreadyAvailable)
            {
                _pool.Add(sourceToStop);
            }

            return true;
        }

        protected virtual void EnsurePool()
        {
            _pool ??= new List<AudioSource>();
        }

        protected virtual void ResetAudioSource(AudioSource source)
        {
            source.Stop();
            source.mute = false;
            // Muting and playback position are reset so that the next user starts from a clean
            // state.
            source.time = 0f;

            // MoreMountains 가 preallocate 시 PersistentSingleton 의 DontDestroyOnLoad 를 그대로
            // 상속받아 AudioPool GameObject 들이 씬마다 누적되므로, Manager 를 부모로 재배정해 생명주기에 맡긴다.
            var follow = source.GetComponent<MMFollowTarget>();
            if (follow != null)
            {
                // The follow target is cleared so that a pooled source no longer tracks an object
                // that may be destroyed.
                follow.Target = null;
                follow.enabled = false;
            }

            if (MMSoundManager.Instance != null)
            {
                source.transform.SetParent(MMSoundManager.Instance.transform);
            }

            // 비활성화는 풀에 돌아온 이 시점에서만 건다.
            // 풀에서 다시 꺼낼 때까지 비활성 유지.
            if (source.gameObject.activeSelf)
            {
                source.gameObject.SetActive(false);
            }
        }
    }
}
