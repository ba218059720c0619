/*
 * Keeps a single summon per hero. Each OnHeroReady emission destroys any previous summon and
 * instantiates ObjectToSummon near the hero, then injects the HeroActor into it. The subscription
 * is disposed along with this component, and disabling the component destroys the current summon.
 * Gizmos draw both range circles.
 */
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    public class SummonHandler : MonoBehaviour
    {
        public SummonActor ObjectToSummon;
        public Vector2 MinMaxRangeOfSummon;
        
        private HeroActor _actor;
        private SummonActor _summonActor;
        
        private void Awake()
        {
            _actor = GetComponent<HeroActor>();
            _actor.OnHeroReady.Subscribe(_ => 
            {
                Summon();
            }).AddTo(this);
        }

        void Summon()
        {
            var randomRange = Random.Range(MinMaxRangeOfSummon.x, MinMaxRangeOfSummon.y);
            // A point inside a circle whose radius is picked between x and y, so the summon can
            // land closer than x.
            Vector2 randomOffset = Random.insideUnitCircle * randomRange;
        
            if (_summonActor)
            {
                Destroy(_summonActor.gameObject);
                _summonActor = null;
            }
            _summonActor = Instantiate(ObjectToSummon);

            _summonActor.transform.position = transform.position + (Vector3)randomOffset;
            // Hands the summoning hero to the new summon after it has been placed.
            _summonActor.Inject(_actor);
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = MoreMountains.Tools.MMColors.GreenYellow;
            Gizmos.DrawWireSphere(transform.position, MinMaxRangeOfSummon.x);
            Gizmos.DrawWireSphere(transform.position, MinMaxRangeOfSummon.y);
        }
        
        private void OnDisable()
        {
            // 비활성화 시 소환한 객체 삭제
            if (_summonActor)
            {
                Destroy(_summonActor.gameObject);
                _summonActor = null;
            }
        }
    }
}
