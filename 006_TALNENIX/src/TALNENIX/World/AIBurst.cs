/*
 * Fires the EnemyBurster found on this object or a parent, then turns the AI brain off; without a
 * burster nothing happens and the brain stays active.
 */
using Abu;
using MoreMountains.Tools;

namespace TALNENIX.World
{
    public class AIBurst : AIAction
    {
        protected EnemyBurster _burster;
        
        public override void Initialization()
        {
            base.Initialization();
            if (!_burster)
            {
                _burster = this.GetComponentInParent<EnemyBurster>();
            }
        }
        
        public override void PerformAction()
        {
            // 버스트 실행
            if (_burster)
            {
                _burster.Burst();
                _brain.BrainActive = false;
            }
        }
    }
}
