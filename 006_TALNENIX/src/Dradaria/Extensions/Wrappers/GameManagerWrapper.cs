/*
 * Overrides pause and unpause only to forward the same arguments to the base GameManager, leaving
 * its behaviour unchanged.
 */
using MoreMountains.TopDownEngine;

namespace Dradaria.Extensions.Wrappers
{
    public class GameManagerWrapper:GameManager
    {
        public override void Pause(PauseMethods pauseMethod = PauseMethods.PauseMenu, bool unpauseIfPaused = true)
        {
            base.Pause(pauseMethod, unpauseIfPaused);
        }
        
        public override void UnPause(PauseMethods pauseMethod = PauseMethods.PauseMenu)
        {
            base.UnPause(pauseMethod);
        }
    }
}
