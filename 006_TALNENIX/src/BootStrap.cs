/*
 * Keeps the bootstrap object alive across scene loads, polls every 0.1 s for up to 30 s until the
 * platform type manager exists and reports IsPlatformInitialized, then loads nextSceneName whether
 * or not that wait succeeded.
 */
using System;
using Cysharp.Threading.Tasks;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bootstrap : MonoBehaviour
{
    [SerializeField] private string nextSceneName;

    private async void Awake()
    {
        DontDestroyOnLoad(gameObject);

        await WaitForPlatformInitializationAsync();

        SceneManager.LoadScene(nextSceneName);
    }

    private async UniTask WaitForPlatformInitializationAsync()
    {
        const float timeout = 30.0f;
        Dradaria.D.Log("Bootstrap: 플랫폼 초기화 대기 시작");

        // Elapsed adds the nominal 0.1 s per check, so there are about 300 checks; real time is at
        // least that long because each delay lasts at least 0.1 s.
        for (var elapsed = 0.0f; elapsed < timeout; elapsed += 0.1f)
        {
            if (TALNENIX.Manager.DevicePlatformTypeManager.Instance != null &&
                TALNENIX.Manager.DevicePlatformTypeManager.Instance.IsPlatformInitialized)
            {
                Dradaria.D.Log("Bootstrap: 모든 플랫폼 초기화 완료");
                return;
            }

            await UniTask.Delay(TimeSpan.FromSeconds(0.1f));
        }

        Dradaria.D.LogWarning($"Bootstrap: 플랫폼 초기화 타임아웃 ({timeout}s). 다음 씬으로 진행합니다.");
    }
}
