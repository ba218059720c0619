/*
 * Small components that forward input to the TALNENIXInputManager. The on-screen stick in this
 * document looks up an ICGSInputInvoker<Vector2> on its own GameObject and passes it the clamped
 * stick vector, and zero on release. TALNENIXPrimaryMovementInputInvoker hands that vector
 * unchanged to SetPrimaryMovement.
 */
using UnityEngine;
using MoreMountains.Tools;
using TALNENIX.Common;
using Dradaria;
using MoreMountains.TopDownEngine;
using Unity.Mathematics;
using UnityEngine.Scripting;

namespace TALNENIX.Common
{
    /// <summary>
    /// Casts the TopDown Engine InputManager singleton; if it is not a TALNENIXInputManager the
    /// press is silently dropped.
    /// </summary>
    public sealed class TALNENIXGoldFishInputInvoker : MonoBehaviour, ICGSInputInvoker<bool>
    {
        /// <summary>
        /// The bool is never read, so any call, true or false, triggers the power.
        /// </summary>
        public void Invoke(bool value)
        {
            var inputManager = MMSingleton<InputManager>.Instance;
            var talnenixInputManager = inputManager as TALNENIXInputManager;
            if (talnenixInputManager != null)
            {
                talnenixInputManager.TriggerGoldFishPower();
            }
        }
    }
    
    public sealed class TALNENIXPrimaryMovementInputInvoker : MonoBehaviour, ICGSInputInvoker<Vector2>
    {
        public void Invoke(Vector2 value)
        {
            var inputManager = MMSingleton<InputManager>.Instance;
            var talnenixInputManager = inputManager as TALNENIXInputManager;
            if (talnenixInputManager != null)
            {
                talnenixInputManager.SetPrimaryMovement(value);
            }
        }
    }
}
