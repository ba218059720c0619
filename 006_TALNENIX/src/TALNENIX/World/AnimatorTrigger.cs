using UnityEngine;

namespace TALNENIX.World
{
    /// <summary>
    /// A class used to animate stuff when triggered
    /// We set a trigger in an animator once no living enemy is left in the scene
    /// </summary>
    public class AnimatorTrigger : GenericTrigger
    {
        public Animator targetAnimator;
        public string animatorParam;

        /// <summary>
        /// Fires only when no active, non-dead EnemyActor remains. One living enemy aborts this
        /// attempt, and a later callback can retry.
        /// </summary>
        protected override void Colliding(GameObject collider)
        {
            if (!EvaluateAvailability(collider))
            {
                return;
            }    
            
            
            var enemies = FindObjectsByType<EnemyActor>(FindObjectsSortMode.None);
            foreach (var e in enemies)
            {
                if (e != null)
                {
                    if (e.gameObject.activeInHierarchy && e.ConditionState.CurrentState != MoreMountains.TopDownEngine.CharacterStates.CharacterConditions.Dead)
                    {
                        return;
                    }
                }
            }
            
            targetAnimator.SetTrigger(animatorParam);

            // With useOnce the trigger fires once and then disables its object. Otherwise it can
            // fire on every callback.
            if (useOnce)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
