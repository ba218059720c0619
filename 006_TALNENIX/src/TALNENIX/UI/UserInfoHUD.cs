/*
 * Keeps a HeroLevelHUD initialized with the current hero's type: once on enable from HeroManager,
 * and again on each HeroEvent while the component is enabled.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    public class UserInfoHUD : MonoBehaviour
    {
        [SerializeField]
        private HeroLevelHUD heroLevelHUD;

        private void OnEnable()
        {
            HeroEvent.Register(OnHeroEvent);
                
            var hero = MMSingleton<HeroManager>.Instance?.Hero;   
            
            if (hero != null)
            {
                heroLevelHUD.Init(hero.HeroData.type);
            }
        }
        
        private void OnDisable()
        {
            HeroEvent.Unregister(OnHeroEvent);
        }

        private void OnHeroEvent(HeroEventTypes type, HeroActor hero)
        {
            // Every event type triggers re-initialization, using the hero carried by the event
            // rather than HeroManager's.
            heroLevelHUD.Init(hero.HeroData.type);
        }
    }
}
