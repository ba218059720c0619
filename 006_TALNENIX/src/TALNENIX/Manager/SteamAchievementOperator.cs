/*
 * Reports achievements to Steam through SteamAchievements. Initialize starts that system and sets
 * IsInitialized from whether the achievement list could be read. Unlock and SetProgress warn and
 * return while IsInitialized is false. Every call catches any exception and logs it as a warning,
 * so Steam errors never reach AchievementManager. Each achievement is addressed by the ID it maps
 * to for the Steam platform.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using Dradaria;
using Dradaria.SteamWork;

namespace TALNENIX.Manager
{
    public class SteamAchievementOperator : IAchievementOperator
    {
        #region FIELDS
        private AchievementManager _container;
        #endregion
        
        #region PROPERTIES
        public AchievementManager Container
        {
            set
            {
                _container = value;
            }
        }
        /// <summary>
        /// Read by Unlock and SetProgress as their gate. In this file only Initialize writes it.
        /// </summary>
        public bool IsInitialized {get;set;}
        #endregion
        
        #region METHODS
        public void Initialize(AchievementManager container)
        {
            this.Container = container;
            
            try
            {
                // Steam 업적 시스템 초기화
                SteamAchievements.Initialize();
                
                // 초기화 성공 여부를 업적 목록 조회로 확인
                var allAchievements = SteamAchievements.GetAllAchievements();
                // Count is never negative, so success here comes down to the list being non-null;
                // an empty list still counts as initialized.
                if (allAchievements != null && allAchievements.Count >= 0)
                {
                    this.IsInitialized = true;
                    D.Log("Steam 업적 시스템이 초기화되었습니다.");
                }
                else
                {
                    this.IsInitialized = false;
                    D.Warn("Steam 업적 시스템 초기화에 실패했습니다.");
                }
            }
            catch (System.Exception ex)
            {
                D.Warn($"Steam 업적 시스템 초기화 중 오류 발생: {ex.Message}");
                // Any exception during setup leaves the operator uninitialized, so every later
                // Unlock and SetProgress only warns.
                this.IsInitialized = false;
            }
        }

        public void Unlock(AchievementData achievement)
        {
            if (!IsInitialized)
            {
                D.Warn("Steam 업적 시스템이 초기화되지 않았습니다.");
                return;
            }
            
            try
            {
                // The Steam ID comes from the achievement's own platform mapping.
                string steamAchievementId = achievement.GetPlatformAchievementId(AchievementPlatformType.Steam);
                
                // Steam 업적 잠금 해제
                if (SteamAchievements.UnlockAchievement(steamAchievementId))
                {
                    // A false return is only logged, and nothing retries the unlock.
                    D.Log($"Steam 업적 해제 성공: {steamAchievementId}");
                }
                else
                {
                    D.Warn($"Steam 업적 해제 실패: {steamAchievementId}");
                }
            }
            catch (System.Exception ex)
            {
                D.Warn($"Steam 업적 해제 중 오류 발생: {ex.Message}");
            }
        }

        public void SetProgress(AchievementData achievement)
        {
            if (!IsInitialized)
            {
                D.Warn("Steam 업적 시스템이 초기화되지 않았습니다.");
                return;
            }
            
            try
            {
                string steamAchievementId = achievement.GetPlatformAchievementId(AchievementPlatformType.Steam);
                // Progress is reported as the raw current score, and the maximum is used only for
                // the completion test and the log text.
                int currentProgress = achievement.CurrentScore;
                int maxProgress = achievement.MaxScore;
                
                // Steam 업적 진행도 업데이트
                if (SteamAchievements.SetAchievementProgress(steamAchievementId, currentProgress))
                {
                    // 진행도가 최대치에 도달하면 업적 잠금 해제
                    if (currentProgress >= maxProgress)
                    {
                        // The unlock runs only after the progress call succeeded and the score has
                        // reached the maximum. Example: 10/10 sets progress and then unlocks, 7/10
                        // only logs, and a failed progress call skips the unlock even at 10/10.
                        if (SteamAchievements.UnlockAchievement(steamAchievementId))
                        {
                            D.Log($"Steam 진행도 업적 완료: {steamAchievementId} ({currentProgress}/{maxProgress})");
                        }
                        else
                        {
                            D.Warn($"Steam 진행도 업적 완료 실패: {steamAchievementId}");
                        }
                    }
                    else
                    {
                        D.Log($"Steam 진행도 업데이트: {steamAchievementId} ({currentProgress}/{maxProgress})");
                    }
                }
                else
                {
                    D.Warn($"Steam 진행도 설정 실패: {steamAchievementId}");
                }
            }
            catch (System.Exception ex)
            {
                D.Warn($"Steam 진행도 설정 중 오류 발생: {ex.Message}");
            }
        }
        #endregion
    }
}
