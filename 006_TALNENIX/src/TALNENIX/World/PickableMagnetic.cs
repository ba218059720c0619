/*
 * Magnet pickup: when a living player takes it, it turns on every magnet through MagneticManager
 * and opens all chests that are still valid. It then polls once a second until LootChestManager
 * reports every chest looted, and turns on all magnets a second time.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using Cysharp.Threading.Tasks;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class PickableMagnetic : PickableDrop
    {
        public override bool Pick(Character picker)
        {
            if (picker == null) return false;
            if (picker.CharacterType != Character.CharacterTypes.Player) return false;
            // A dead player cannot trigger it; the routine is not awaited, so Pick returns at
            // once.
            if (picker.CharacterHealth.CurrentHealth > 0)
            {
                ActiveMagneticRoutineAsync().Forget();
                return true;
            }

            else
                return false;
        }

        private async UniTask ActiveMagneticRoutineAsync()
        {
            var magneticManager = MMSingleton<MagneticManager>.Instance;
            var chestManager = MMSingleton<LootChestManager>.Instance;
            magneticManager?.EnableAllMagnetic();
            // Comparing with false means a missing chest manager, which yields null, skips the
            // chest step.
            if (chestManager?.IsAllChestLooted() == false)
            {
                chestManager?.OpenAllValidChest();
                // The loop has no cancellation token, so it keeps polling after this drop is
                // destroyed, until every chest is looted.
                while (chestManager?.IsAllChestLooted() == false)
                {
                    await UniTask.Delay(1000);
                }

                magneticManager?.EnableAllMagnetic();
            }
        }
    }
}
