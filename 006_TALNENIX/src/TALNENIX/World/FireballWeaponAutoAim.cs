/*
 * Turns this object every frame so its right axis points at the hero from HeroManager.
 */
using TALNENIX.Manager;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    public class FireballWeaponAutoAim : MonoBehaviour
    {
        protected Character _hero;

        protected virtual void Start()
        {
            // Read once here, so a hero that appears later is never tracked.
            _hero = MMSingleton<HeroManager>.Instance.Hero;
        }
        
        protected virtual void Update()
        {
            if (_hero == null) return;
            
            transform.right = (_hero.transform.position - transform.position).normalized;
        }
    }
}
