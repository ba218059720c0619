/*
 * Boss weapon handler: Setup takes the owner Character from the parents and initialises each
 * active child Weapon, while the overridden input, state and per-frame ability methods do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using MoreMountains.TopDownEngine;

namespace TALNENIX.World
{
    public class BossHandleWeapon : CharacterHandleWeapon
    {
        protected List<Weapon> _bossWeapons;

        public override void Setup()
        {
            _character = gameObject.GetComponentInParent<Character>();
            // false excludes inactive children, so weapons under objects disabled at setup are
            // never given an owner.
            _bossWeapons = GetComponentsInChildren<Weapon>(false).ToList();
            foreach (var weapon in _bossWeapons)
            {
                weapon.SetOwner(_character, this);
                weapon.Initialization();
            }
        }

        protected override void HandleCharacterState()
        {
        }

        public override void ProcessAbility()
        {
        }

        protected override void HandleInput()
        {
            
        }
    }
}
