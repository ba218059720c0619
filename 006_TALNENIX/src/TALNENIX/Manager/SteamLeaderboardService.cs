/*
 * Records and reads leaderboards through the SteamLeaderboards wrapper, naming each Steam board
 * after its LeaderboardType enum value. RecordScoreAsync uploads with keep-best semantics, storing
 * the hero type in the first detail slot, then asks Steam for the user's current rank.
 * GetRankingAsync maps a LeaderboardRankingRange to a Steam request window, fetches the entries
 * and the total count together, and converts them to LeaderboardEntry objects. Both methods return
 * null or an empty list and raise OnError when Steam is not initialized, an upload fails or
 * anything throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using Cysharp.Threading.Tasks;
using Dradaria;
using Dradaria.SteamWork;
using Steamworks;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Steam API(실제로는 Dradaria.SteamWork.SteamLeaderboards)를 사용하여 리더보드를 관리하는 서비스
    /// </summary>
    public class SteamLeaderboardService : ILeaderboardService
    {
        public event Action<long, int> OnScoreRecorded;
        public event Action<List<LeaderboardEntry>> OnRankingLoaded;
        public event Action<string> OnError;

        public string GetUserName()
        {
            return SteamManager.Instance.UserPersonaName;
        }

        public string GetAccountId()
        {
            return SteamManager.Instance.UserSteamId.ToString();
        }

        public async UniTask<LeaderboardEntry> RecordScoreAsync(LeaderboardType leaderboardType, long score, HeroType heroType)
        {
            try
            {
                // Checked first so that no upload is attempted without Steam; the caller gets null
                // and an OnError message.
                if (!SteamManager.Instance.IsSteamInitialized)
                {
                    string errorMessage = "Steam이 초기화되지 않았습니다";
                    D.Warn(errorMessage);
                    OnError?.Invoke(errorMessage);
                    return null;
                }

                string leaderboardName = GetLeaderboardName(leaderboardType);

                // 추가 세부 정보 (히어로 타입만 포함)
                var details = new int[SteamLeaderboards.DETAIL_COUNT];
                // Only slot 0 is filled, and GetRankingAsync reads it back as the hero type.
                details[0] = (int)heroType;

                // KeepBest 방식으로 점수 업로드
                bool success = await SteamLeaderboards.UploadScore(leaderboardName, (int)score, details,
                    ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest);

                // With KeepBest, Steam keeps the user's higher score, so the rank fetched next can
                // belong to an earlier, better score rather than this one.
                if (success)
                {
                    // 업로드 후 현재 유저의 순위 정보 가져오기
                    var userEntry = await SteamLeaderboards.GetUserLeaderboardEntry(leaderboardName);

                    // A missing user entry gives rank 0.
                    int entryRank = userEntry?.Rank ?? 0;

                    D.Log($"점수 기록 완료: {score}, 순위: {entryRank}");
                    OnScoreRecorded?.Invoke(score, entryRank);

                    // 기본 키 정보만 포함하여 간단한 엔트리 생성
                    var simpleEntry = new LeaderboardEntry
                    {
                        Rank = entryRank,
                        AccountId = GetAccountId(),
                        UserName = GetUserName(),
                        HeroType = heroType,
                        Score = score,
                    };

                    // Built locally from the arguments, so BoardId, Percentage and TotalCount stay
                    // at their defaults.
                    return simpleEntry;
                }
                else
                {
                    string errorMessage = $"점수 업로드 실패: {leaderboardName}";
                    D.Warn(errorMessage);
                    OnError?.Invoke(errorMessage);
                    return null;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = $"점수 기록 중 예외 발생: {ex.Message}";
                D.Warn(errorMessage);
                OnError?.Invoke(errorMessage);
                return null;
            }
        }

        public async UniTask<List<LeaderboardEntry>> GetRankingAsync(LeaderboardType leaderboardType,
            LeaderboardRankingRange range)
        {
            try
            {
                if (!SteamManager.Instance.IsSteamInitialized)
                {
                    string errorMessage = "Steam이 초기화되지 않았습니다";
                    D.Warn(errorMessage);
                    OnError?.Invoke(errorMessage);
                    return new List<LeaderboardEntry>();
                }

                // 범위 기본값 확인
                if (range == null)
                {
                    // A null range is replaced by a default one, whose Type decides which case
                    // below applies.
                    range = new LeaderboardRankingRange();
                }

                string leaderboardName = GetLeaderboardName(leaderboardType);

                ELeaderboardDataRequest requestType;
                int start;
                int end;

                // 범위 DataRequest 종류와 개수 정의
                requestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal; // 미지원 시, 전역 데이터 요청
                start = 1;
                // Fallback window for unrecognized types: the first 2 × CenterToEdgeLimit + 1
                // global ranks, and at least 1. A limit of 5 requests ranks 1 to 11.
                end = Math.Max(1, range.CenterToEdgeLimit * 2 + 1);

                switch (range.Type)
                {
                    case LeaderboardRankingRangeType.Range:
                        // 상위 랭커 N명 보여주기의 경우
                        int offset = Math.Max(0, range.OffSet);
                        // OffSet is a count of ranks to skip and Limit is the last rank. OffSet 0
                        // with Limit 10 requests ranks 1 to 10, while OffSet 10 with Limit 10 is
                        // rejected.
                        if (range.Limit <= offset)
                        {
                            string errorMessage = "잘못된 범위: OffSet이 Limit보다 크거나 같습니다.";
                            D.Warn(errorMessage);
                            OnError?.Invoke(errorMessage);
                            return new List<LeaderboardEntry>();
                        }

                        requestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
                        start = offset + 1; // 1-based
                        end = range.Limit;
                        D.Log($"Steam 요청에 Offset: {offset}, Limit: {end}");
                        break;

                    case LeaderboardRankingRangeType.AroundUser:
                        // 사용자 주변의 랭커 N명 보여주기의 경우
                        requestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;
                        int centerToEdgeLimit = Math.Max(0, range.CenterToEdgeLimit);
                        // Here Steam reads the window relative to the user. A limit of 3 asks for
                        // 3 entries above and 3 below the user's own, and a negative limit becomes
                        // 0.
                        start = -centerToEdgeLimit;
                        end = centerToEdgeLimit;
                        D.Log($"Steam 요청에 사용자 주변 설정 - CenterToEdgeLimit: {centerToEdgeLimit}");
                        break;

                    default:
                        D.Log($"Steam 요청에 기본 범위를 사용합니다.");
                        break;
                }

                // 총 엔트리 수를 병렬로 요청
                var entryCountTask = SteamLeaderboards.GetLeaderboardEntryCount(leaderboardName);

                // 리더보드 데이터 가져오기
                var steamEntries =
                    await SteamLeaderboards.GetLeaderboardEntries(leaderboardName, start, end, requestType);

                // The count request is started before the entries are awaited, so both can be in
                // flight together. Its task is awaited once, here.
                int totalCount = await entryCountTask;

                // Dradaria.SteamWork.LeaderboardEntry를 TALNENIX.Manager.LeaderboardEntry로 변환
                var talnenixEntries = new List<LeaderboardEntry>();

                foreach (var entry in steamEntries)
                {
                    var heroType = HeroType.Yuri;
                    // Entries uploaded without details fall back to Yuri.
                    if (entry.Details.Length > 0)
                    {
                        heroType = (HeroType)entry.Details[0];
                    }

                    // Percentage is rank divided by total, so rank 5 of 200 gives 0.025. It stays
                    // 0 when the count is 0.
                    talnenixEntries.Add(new LeaderboardEntry
                    {
                        Rank = entry.Rank,
                        BoardId = (int)leaderboardType,
                        AccountId = entry.SteamId.ToString(),
                        UserName = entry.UserName,
                        HeroType = heroType,
                        Score = entry.Score,
                        Percentage = totalCount > 0 ? (float)entry.Rank / totalCount : 0f,
                        TotalCount = totalCount
                    });
                }

                D.Log($"랭킹 정보 로드 완료: {talnenixEntries.Count}개 항목 (총 {totalCount}개)");
                // Listeners receive the same list instance that is returned.
                OnRankingLoaded?.Invoke(talnenixEntries);

                return talnenixEntries;
            }
            catch (Exception ex)
            {
                string errorMessage = $"랭킹 정보 로드 중 예외 발생: {ex.Message}";
                D.Warn(errorMessage);
                OnError?.Invoke(errorMessage);
                return new List<LeaderboardEntry>();
            }
        }


        #region Helper Methods

        /// <summary>
        /// LeaderboardType에 해당하는 Steam 리더보드 이름 반환
        /// </summary>
        private string GetLeaderboardName(LeaderboardType leaderboardType)
        {
            // 열거형 이름을 그대로 리더보드 이름으로 사용
            return leaderboardType.ToString();
        }

        #endregion
    }
}
