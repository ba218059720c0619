/*
 * Implements the achievement operator with no platform behind it. Initialize only stores the
 * manager and marks itself initialized, while Unlock and SetProgress have empty bodies, so with
 * this operator AchievementManager's master check is the only thing an achievement event does.
 */
using TALNENIX.Model;

namespace TALNENIX.Manager
{
    public class LocalAchievementOperator : IAchievementOperator
    {
        #region FIELDS
        private AchievementManager _container;
        private bool _isInitialized;
        #endregion
        
        #region PROPERTIES
        /// <summary>
        /// Both properties are write-only, and Initialize is their only writer here.
        /// </summary>
        public AchievementManager Container
        {
            set => _container = value;
        }
        public bool IsInitialized
        {
            set => _isInitialized = value;
        }
        #endregion
        
        #region METHODS
        public void Initialize(AchievementManager container)
        {
            this.Container = container;
            this.IsInitialized = true;
        }

        public void Unlock(AchievementData achievement)
        {
        }

        public void SetProgress(AchievementData achievement)
        {
        }
        #endregion
    }
}
