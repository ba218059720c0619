/*
 * Hides the hero's health bar every frame while the scene navigator reports the village, and
 * otherwise runs the normal health-bar update.
 */
using TALNENIX.Scenes;
using MoreMountains.Tools;

namespace TALNENIX.World
{
    public class HeroHealthBar : MMHealthBar
    {
        protected override void Update()
        {
            if (MMPersistentSingleton<SceneNavigator>.Instance.IsVillage)
            {
                ShowBar(false);
                return;
            }
            
            base.Update();
        }
    }
}
