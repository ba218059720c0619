/*
 * Keeps the player's persistent data and turns gameplay rewards into changes on it. Experience for
 * the current hero can arrive in fractions; it is collected per hero in a buffer, and only whole
 * points are passed on to that hero's stats. Diamonds and unlock points are added to the player
 * data directly. While enabled, the manager listens for hero stat events. On a level-up it
 * re-broadcasts an Updated event and, once the hero is at max level, unlocks the matching
 * achievement.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Model;
using Welnoria;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using UnityEngine;
using TALNENIX.Common;
using Dradaria;

namespace TALNENIX.Manager
{
    public class PlayerManager : MMPersistentSingleton<PlayerManager>
    {
        /// <summary>
        /// Maps heroes to the achievement unlocked at max level; OnHeroStatsLevelUp uses the first
        /// entry whose Hero matches.
        /// </summary>
        [SerializeField] private List<HeroMaxLevelAchievement> _heroMaxLevelAchievements;
        /// <summary>
        /// Holds the leftover fraction of experience for each hero between AddExp calls; it lives
        /// only in memory and is never written into playerData.
        /// </summary>
        private Dictionary<HeroType, float> _expBuffer = new();
        
        [SerializeField] private DataLibrary data;
        public DataLibrary DataLibrary => data;
        
        [SerializeField] private PlayerData playerData;
        public PlayerData PlayerData => playerData;

        public string PlayerId => playerData.guid;
        
        public HeroStatsData GetHeroStatsData(HeroType heroType)
        {
            return playerData.GetHeroStatsData(heroType);
        }

        public int GetPlayerLevel()
        {
            // Returns 0 instead of reading a current hero when no CharacterManager instance
            // exists.
            if (!CharacterManager.HasInstance) return 0;
            var heroType = CharacterManager.Instance.CurrentHero.Type;
            return GetPlayerLevel(heroType);
        }

        public int GetPlayerLevel(HeroType heroType)
        {
            return playerData.GetHeroStatsData(heroType).CurrentLevel;
        }

        protected override void InitializeSingleton()
        {
            // Without an assigned DataLibrary the base singleton initialization is skipped
            // entirely.
            if (data == null) return;
            base.InitializeSingleton();
        }
        
        /// <summary>
        /// Needs a CharacterManager instance with a current hero, since no HasInstance check is
        /// made here. Example: adding 0.4 leaves the buffer at 0.4 and grants nothing; adding 0.7
        /// next makes it 1.1, so 1 point is granted and 0.1 stays buffered.
        /// </summary>
        public virtual void AddExp(float num)
        {
            if (num < 0)
            {
                D.Warn($"AddExp: 음수 경험치 입력 감지 num: {num}");
                return;
            }
            
            var heroType = CharacterManager.Instance.CurrentHero.Type;
            
            if (!_expBuffer.ContainsKey(heroType))
                _expBuffer[heroType] = 0f;
            
            _expBuffer[heroType] += num;
            
            // The cast truncates toward zero, and negative input is rejected above, so this is the
            // whole-number floor of the buffer.
            var floorValue = (int)_expBuffer[heroType];
            
            if (floorValue >= 1)
            {
                D.Log($"Added exp: {floorValue} for heroType: {heroType}");
                AddExp(heroType, floorValue);
                // Only the granted whole part is removed, so the fraction carries over to the next
                // call.
                _expBuffer[heroType] -= floorValue;
            }
        }

        /// <summary>
        /// Grants whole experience directly and bypasses the fractional buffer; a hero with no
        /// stats data is only logged.
        /// </summary>
        public virtual void AddExp(HeroType heroType, int num)
        {
            var stats = playerData.GetHeroStatsData(heroType);

            if (stats == null)
            {
                D.Warn($"HeroStatsData not found for heroType: {heroType}");
                return;
            }

            stats.AddXP(num);
        }

        public virtual void AddDiamond(int num)
        {
            // No bounds check is made, so a negative num lowers the balance.
            playerData.Diamond.value += num;
        }
        
        public virtual void AddUnlockPoints(int num)
        {
            playerData.UnlockPoints.value += num;
        }

        private void OnHeroStatsLevelUp(HeroStatsEventData data)
        {
            // The Updated event is raised first on every level-up, before and regardless of the
            // achievement checks below.
            HeroStatsEvent.Trigger(HeroStatsEventType.Updated, data);
        
            var statsData = GetHeroStatsData(data.HeroType);
            
            if (statsData == null)
                return;
            
            if (statsData.CurrentLevel >= statsData.Config.MaxLevel)
            {
                var achievement = _heroMaxLevelAchievements.FirstOrDefault(a => a.Hero == data.HeroType);
                
                if(achievement.Achievement == null) return;
                
                // Unlocks only while the achievement's runtime clone is still below its maximum
                // score, so an achievement that is already complete is left as it is.
                if (achievement.Achievement.runtimeClone is AchievementData itemClone && itemClone.CurrentScore < itemClone.MaxScore)
                    itemClone.SetUnlocked();
            }
            
        }
        

        protected virtual void OnHeroStatsEvent(HeroStatsEventType eventType, HeroStatsEventData data)
        {
            // Every event type other than LevelUp is ignored.
            if (eventType == HeroStatsEventType.LevelUp)
                OnHeroStatsLevelUp(data);
        }

        protected virtual void OnEnable()
        {
            // Registration is paired with Unregister in OnDisable, so a disabled manager receives
            // no hero stat events.
            HeroStatsEvent.Register(OnHeroStatsEvent);
        }

        protected virtual void OnDisable()
        {
            HeroStatsEvent.Unregister(OnHeroStatsEvent);
        }
        
    }
}
