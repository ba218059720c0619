/*
 * Keeps achievement reporting in one persistent singleton. Init chooses a Steam or a local
 * operator, depending on whether the Steam manager reports itself initialized, and hands that
 * operator this manager. Each AchievementEvent is routed to the operator by achievement type, and
 * then a check runs that unlocks the master achievement once every other achievement is complete.
 * Hero upgrade events queue a level-up popup. Init must run before the first AchievementEvent,
 * because the handler calls the operator without a null check.
 */
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.UI;
using Dradaria;
using Dradaria.SteamWork;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class AchievementManager : MMPersistentSingleton<AchievementManager>
    {
        #region SERIALIZED FIELDS
        /// <summary>
        /// Master achievement assigned in the inspector. Its runtime clone, not the asset itself,
        /// is the one checked and unlocked, and when it is unassigned the master check does
        /// nothing.
        /// </summary>
        [SerializeField] private AchievementData _allCompleteAchievement;
        #endregion
        
        #region FIELDS
        /// <summary>
        /// Holds null until Init runs, then holds whichever operator Init chose.
        /// </summary>
        private IAchievementOperator _achievementOperator;
        #endregion
        
        #region PROPERTIES
        public IAchievementOperator AchievementOperator
        {
            get
            {
                return _achievementOperator;
            }
        }
        #endregion

        #region UNITY_LIFECYCLE
        public void OnEnable()
        {
            // These registrations are paired with the unregistrations in OnDisable, so a disabled
            // manager receives neither event.
            HeroStatsEvent.Register(OnHeroStatsEvent);
            AchievementEvent.Register(OnAchievementDataEvent);
        }
        
        public void OnDisable()
        {
            HeroStatsEvent.Unregister(OnHeroStatsEvent);
            AchievementEvent.Unregister(OnAchievementDataEvent);
        }

        /// <summary>
        /// Even when Steam is chosen, the operator's own Initialize can still leave it
        /// uninitialized, and its Unlock and SetProgress then only log a warning.
        /// </summary>
        public void Init()
        {
            // 1. Steam 초기화 상태 확인
            if (Singleton<SteamManager>.Instance.IsSteamInitialized)
            {
                _achievementOperator = new SteamAchievementOperator();
            }
            else
            {
                _achievementOperator = new LocalAchievementOperator();
            }
            
            // Gives the operator a reference back to this manager before any Unlock or SetProgress
            // call reaches it.
            _achievementOperator.Initialize(this);
        }
        #endregion
        
        #region PRIVATE_METHODS
        /// <summary>
        /// 던전 챕터 해금 알림 전용 팝업을 표시합니다.
        /// 주어진 챕터 ID의 챕터 이름, 챕터 이미지를 포함해서 표시됩니다.
        /// <param name="chapterTreeGUID">해금된 챕터 ID</param>
        /// </summary>
        public void ShowDungeonChapterUnlock(string chapterTreeGUID)
        {
            // A null or empty ID returns before any lookup, so no popup is shown and the alarm key
            // stays in local storage.
            if (string.IsNullOrEmpty(chapterTreeGUID))
            {
                return;
            }
            
            D.Log($"ShowDungeonChapterUnlock: {chapterTreeGUID}");
            // The as-cast gives null when the GUID is unknown or belongs to another type, and
            // Unity's bool check on the model then skips the popup entirely.
            var model =
                TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX)
                        .GetRuntimeDataObjectByGuid(chapterTreeGUID) as DungeonTree;
            if (model)
            {
                var popup = PopupManager.GetPopup(PopupType.DungeonChapterUnlockPopup)
                    .GetComponent<DungeonChapterUnlockPopup>();
                
                // If the component is missing, the popup is still queued, just without SetUp.
                if (popup)
                {
                    popup.SetUp(model);
                }
                
                PopupManager.QueuingPopup(PopupType.DungeonChapterUnlockPopup);

                // The chapter unlock alarm key is cleared only when a chapter model was found and
                // its popup was queued.
                TALNENIXSaveLoadManager.Instance.LocalStorage.Remove(LocalSaveKey.CHAPTER_UNLOCK_ALARM);
            }
        }

        /// <summary>
        /// 레벨업 알림 전용 팝업을 표시합니다.
        /// 주어진 레벨과 영웅 타입에 해당하는 레벨업 알림 팝업을 표시합니다.
        /// <param name="level">새로 달성한 레벨</param>
        /// <param name="heroType">레벨업한 영웅의 타입</param>
        /// </summary>
        public void ShowLevelUpNotice(int level, HeroType heroType)
        {
            // SetUp runs in the callback the queue passes the popup to. If that popup is not a
            // LevelUpNoticePopup, it is shown without level data.
            PopupManager.QueuingPopup(PopupType.LevelUpNoticePopup, (p)=>
            {
                var lp = p as LevelUpNoticePopup;

                if (lp != null)
                {
                    lp.SetUp(level, heroType);
                }
            });
        }
        
        /// <summary>
        /// 마스터 업적의 해금 조건을 확인하고
        /// 모든 일반 업적(마스터 업적 제외)이 완료되었다면 해금
        /// </summary>
        private void CheckMasterAchievement()
        {
            if (_allCompleteAchievement == null)
            {
                return;
            }

            var masterAchievement = _allCompleteAchievement.runtimeClone as AchievementData;

            // An already complete master achievement returns early, so SetUnlocked is not called
            // again on later events.
            if (masterAchievement.CurrentScore >= masterAchievement.MaxScore)
            {
                return;
            }

            var allAchievements =
                TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX)
                    .GetAllRuntimeDataObjectsByType(typeof(AchievementData));

            // All is true only if every runtime achievement other than the master (matched by
            // initialGuid) has CurrentScore at least MaxScore. Example: A at 5/5 and B at 2/3
            // blocks the unlock; once B reaches 3/3, the master unlocks.
            if (allAchievements.All(ach => 
            {
                var ad = ach as AchievementData;
                if (ad.initialGuid == masterAchievement.initialGuid)
                {
                    return true; 
                }
                return ad.CurrentScore >= ad.MaxScore;
            }))
            {
                masterAchievement.SetUnlocked();
            }
        }
        #endregion

        #region EVENT_HANDLERS
        /// <summary>
        /// HeroStatsEvent 이벤트 처리 메서드
        /// </summary>
        /// <param name="eventType">HeroStatsEvent 종류</param>
        /// <param name="data">HeroStatsEventData 객체</param>
        private void OnHeroStatsEvent(HeroStatsEventType eventType, HeroStatsEventData data)
        {
            // Only ApplyUpgradeStats shows the popup; every other hero stats event type is
            // ignored.
            if (eventType == HeroStatsEventType.ApplyUpgradeStats)
            {
                // 팝업 표시
                ShowLevelUpNotice(data.CurrentLevel, data.HeroType);
            }
        }
        
        /// <summary>
        /// AchievementEvent 이벤트 처리 메서드
        /// 업적 타입을 확인하여 적절한 오퍼레이터 메서드를 호출합니다.
        /// </summary>
        /// <param name="achievement">AchievementData 객체</param>
        private void OnAchievementDataEvent(AchievementData achievement)
        {
            // Simple achievements unlock outright and Progress achievements report their score.
            // Any other type reaches neither call but still runs the master check.
            if (achievement.Type == AchievementType.Simple)
            {
                AchievementOperator.Unlock(achievement);
            }
            else if (achievement.Type == AchievementType.Progress)
            {
                AchievementOperator.SetProgress(achievement);
            }
            
            // The master check runs after every achievement event, whatever its type, so
            // completing the last regular achievement unlocks the master on that same event.
            CheckMasterAchievement();
        }
        #endregion
    }
}
