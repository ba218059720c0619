using System.Collections;
using System.Collections.Generic;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace Dradaria.Extensions.Wrappers
{
    /// <summary>
    /// Contract for Health components that record which DamageType started the current
    /// invulnerability and which damage-over-time streams are running. The shown extension methods
    /// recognise only the MMHealthWrapper class.
    /// </summary>
    public partial interface IMMHealthWrapper
    {
        // Track of the DamageType that triggered the current invulnerability phase
        DamageType CurrentInvulnerabilityDamageType { get; }
        
        // Check if a specific DamageType is currently in DoT cycle
        bool IsDamageOverTimeRunning(DamageType damageType);
        
        // Check if a specific DamageType is currently in DoT cycle with specific instigator
        bool IsDamageOverTimeRunning(DamageType damageType, GameObject instigator);
        
        // Check if invulnerable against specific damage type
        bool IsInvulnerableAgainst(DamageType damageType);
        
        // Check if the object can receive the heal this frame
        bool CanReceiveHealThisFrame();
        
        // Method to pass DamageType when disabling damage
        void DamageDisabled(DamageType damageType);
        
        // Override target methods for damage type tracking
        IEnumerator DamageEnabled(float delay);
    }
}
