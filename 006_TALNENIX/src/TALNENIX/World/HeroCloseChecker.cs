/*
 * Reports whether the hero is within closeRange of this object, measured in the XY plane; with no
 * hero it reports false.
 */
using TALNENIX.Manager;
using UnityEngine;

namespace TALNENIX.World
{
    public class HeroCloseChecker : MonoBehaviour
    {
        public float closeRange = 10f;
        
        public virtual bool IsHeroClose()
        {
            var hero = HeroManager.Instance.Hero;
            return hero && Vector2.Distance(transform.position, hero.transform.position) <= closeRange;
        }
    }
}
