using Cysharp.Threading.Tasks;
using R3;
using TALNENIX.Common;
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Each platform implements this. Initialize must run before Unlock or SetProgress so the
    /// unlock state is in sync first.
    /// </summary>
    public interface IAchievementOperator
    {
        /// <summary>
        /// 플랫폼 업적 초기화 (언락 상태 동기화)
        /// </summary>
        void Initialize(AchievementManager container);

        /// <summary>
        /// 플랫폼 업적 달성
        /// </summary>
        void Unlock(AchievementData achievement);

        /// <summary>
        /// 플랫폼 업적 진행률 설정
        /// </summary>
        void SetProgress(AchievementData achievement);
    }
}
