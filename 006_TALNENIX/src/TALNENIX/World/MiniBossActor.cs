/*
 * Handles a mini boss's spawn, health and death hooks. On spawn it wakes the brain, revives health
 * and readies a world-space health bar. On each health change it redraws the bar as a current/max
 * ratio. On death it hides the bar and drops item and experience loot.
 */
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;

namespace TALNENIX.World
{
    public class MiniBossActor : BossActor
    {
        /// <summary>
        /// The global:: prefix resolves to the root UI namespace, because inside TALNENIX.World a
        /// bare UI would bind to TALNENIX.UI first.
        /// </summary>
        public global::UI.SpriteProgressBar healthBar;
        
        protected override void OnSpawnEvent()
        {
            if (CharacterBrain)
            {
                CharacterBrain.enabled = true;
                // The brain is re-enabled and reset before health is revived, so a reused actor
                // starts from a fresh AI state.
                CharacterBrain.ResetBrain();
            }
            if (CharacterHealth)
            {
                CharacterHealth.Revive();
            }
            if (healthBar)
            {
                healthBar.Ready();
            }
            
            Reset();
        }

        protected override void OnMaxHealthUpdate(float value)
        {
            base.OnMaxHealthUpdate(value);
            if (healthBar)
            {
                // Guards against a zero maximum; for example, 30 current of 120 max gives a ratio
                // of 0.25, and a max of 0 shows an empty bar.
                var ratio = CharacterHealth.MaximumHealth > 0 ? CharacterHealth.CurrentHealth / CharacterHealth.MaximumHealth : 0f;
                healthBar.UpdateBar(ratio);
            }
        }

        protected override void OnHealthUpdate(float value)
        {
            base.OnHealthUpdate(value);
            if (healthBar)
            {
                var ratio = CharacterHealth.MaximumHealth > 0 ? CharacterHealth.CurrentHealth / CharacterHealth.MaximumHealth : 0f;
                healthBar.UpdateBar(ratio);
            }
        }

        protected override void OnHealthHit()
        {
            base.OnHealthHit();
            if (healthBar)
            {
                var ratio = CharacterHealth.MaximumHealth > 0 ? CharacterHealth.CurrentHealth / CharacterHealth.MaximumHealth : 0f;
                healthBar.UpdateBar(ratio);
            }
        }

        protected override void OnDeathEvent()
        {
            // If the death event arrives while health is still positive, the actor is forced to
            // die and this pass returns early, skipping the bar hide and the loot drop.
            if (CharacterHealth.CurrentHealth > 0)
            {
                CharacterHealth.Kill();
                return;
            }
            if (healthBar)
            {
                healthBar.Hide();
            }
            
            if (lootActor)
            {
                // Item loot uses dropRateBonus and experience loot uses rewardExp; each is dropped
                // only if its actor is assigned.
                lootActor.SpawnLoot(dropRateBonus);
            }
            if (expLootActor)
            {
                expLootActor.SpawnLoot(rewardExp);
            }
        }
    }
}
