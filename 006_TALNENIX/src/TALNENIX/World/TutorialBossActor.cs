/*
 * Keeps a tutorial boss idle after setup by disabling its phase handler, until PlayBossActor
 * re-initializes and enables it.
 */
using UnityEngine;

namespace TALNENIX.World
{
    public class TutorialBossActor : BossActor
    {
        protected override void Initialization()
        {
            base.Initialization();
            phaseHandler.enabled = false;
        }
        
        public void PlayBossActor()
        {
            if (phaseHandler != null)
            {
                phaseHandler.Initialization(this, enemyPresenter);
                phaseHandler.enabled = true;
            }
        }
    }
}
