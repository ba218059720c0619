/*
 * Builds the list of skill upgrades that apply at the hero's unlock level. It sorts the list by
 * each upgrade's Order and activates each one on the skill handler during Awake. The same ordered
 * list is later walked for each fired bullet, so stat changes apply in a fixed order.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;
using TALNENIX.Manager;

namespace TALNENIX.World
{
    public class SkillUpgradeModule : SkillModule
    {
        /// <summary>
        /// Only assigned when the skill has upgrades; it stays null otherwise.
        /// </summary>
        private HeroSkillHandler _skillHandler;
        public int UpgradeCount {get; private set;}
        public SkillUnlockData UnlockData {get; private set;}

        private List<BaseSkillUpgrade> _sortedUpgrades = new List<BaseSkillUpgrade>();

        private struct OrderedUpgrade
        {
            public BaseSkillUpgrade Upgrade;
            public int Order;
        }

        public override void Awake()
        {
            base.Awake();
            // With no upgrades, Awake returns early and leaves UpgradeCount at 0, UnlockData null
            // and _sortedUpgrades empty, so ApplyBulletUpgrade does nothing.
            if (skill.skillSo.skillUpgrades.Length == 0)
                return;
            
            _skillHandler = skill.skillHandler;
            UnlockData = HeroSkillLootManager.Instance.GetSkillUnlockData(skill.skillSo.type);
            if (UnlockData != null)
            {
                // The unlock level serves as the upgrade count; a skill without unlock data is
                // treated as level 0.
                UpgradeCount = UnlockData.Level;
            }
            else
            {
                UpgradeCount = 0;
            }
            ActiveUpgrades();
        }

        /// <summary>
        /// 発動時に渡されるUpgradeのリストを作る
        /// </summary>
        private void ActiveUpgrades()
        {
            var upgrades = new List<OrderedUpgrade>();
            // Only upgrades valid at the current UpgradeCount are kept; OrderBy is a stable sort,
            // so upgrades with equal Order keep their asset order.
            foreach (var item in skill.skillSo.skillUpgrades)
            {
                if (!item.IsValid(UpgradeCount)) continue;
                upgrades.Add(new OrderedUpgrade { Upgrade = item, Order = item.Order });
            }
            // Orderで昇順ソート
            _sortedUpgrades = upgrades.OrderBy(x => x.Order).Select(x => x.Upgrade).ToList();
            // 発動
            foreach (var item in _sortedUpgrades)
            {
                item.ActiveSkillUpgrade(_skillHandler, skill);
            }
        }

        public void ApplyBulletUpgrade(RuntimeStatsContainer bulletStats, int bulletIdx)
        {
            // Orderで昇順ソートされたリストを前提とする
            foreach (var item in _sortedUpgrades)
            {
                // Each upgrade decides per bullet index whether it applies, so different bullets
                // of one shot can get different stat changes.
                if (!item.IsUpgradable(bulletIdx)) continue;
                item.ActiveBulletUpgrade(bulletStats);
            }
        }
    }
}
