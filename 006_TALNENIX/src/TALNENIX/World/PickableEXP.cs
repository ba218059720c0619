/*
 * Experience orb: when a player picks it up, it turns its stacked amount into player experience
 * through the dungeon config. Up to a few frames later it reports the raw amount as dungeon
 * experience and adds the player experience. The delay is handed out round-robin over _frameSpread
 * frames by a counter shared by all orbs, so a burst of pickups on one frame is applied across
 * several frames.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using Cysharp.Threading.Tasks;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using Dradaria;
using System.Threading;
using UnityEngine;

namespace TALNENIX.World
{
    public class PickableEXP : PickableStackableDrop
    {
        [SerializeField] private int _frameSpread = 4;

        private static int _staggerCounter;

        public override bool Pick(Character picker)
        {
            if (picker == null) return false;
            if (picker.CharacterType != Character.CharacterTypes.Player) return false;

            // Stays 0 when there is no dungeon config, so only dungeon experience is granted in
            // that case.
            float playerExpAmount = 0;
            var dungeonGlobalConfig = MMPersistentSingleton<TALNENIXConfigManager>.Instance.DungeonGlobalConfig;
            if (dungeonGlobalConfig != null)
            {
                var playerLevel = MMPersistentSingleton<PlayerManager>.Instance.GetPlayerLevel();
                playerExpAmount = dungeonGlobalConfig.CalcuatePlayerExp(Amount, playerLevel);
            }

            float dungeonExpAmount = Amount;
            StaggeredApplyExp(playerExpAmount, dungeonExpAmount).Forget();
            return true;
        }

        private async UniTaskVoid StaggeredApplyExp(float playerExpAmount, float dungeonExpAmount)
        {
            // A spread of zero or less is treated as 1, which puts every orb in slot 0 with no
            // delay.
            int spread = _frameSpread > 0 ? _frameSpread : 1;
            // The counter is static; with a spread of 4, successive pickups get slots 0, 1, 2, 3,
            // 0 and wait that many frames, and once the counter wraps negative the remainder is
            // negative, so the orb applies at once.
            int slot = (Interlocked.Increment(ref _staggerCounter) - 1) % spread;

            if (slot > 0)
            {
                await UniTask.DelayFrame(slot);
            }

            // 한번에 처리
            if (MMSingleton<DungeonManager>.HasInstance)
            {
                MMSingleton<DungeonManager>.Instance.OnDungeonExp.OnNext(dungeonExpAmount);
            }

            MMPersistentSingleton<PlayerManager>.Instance.AddExp(playerExpAmount);
            D.Log($"Added player exp: {playerExpAmount} for dungeon exp amount: {dungeonExpAmount}");
        }
    }
}
