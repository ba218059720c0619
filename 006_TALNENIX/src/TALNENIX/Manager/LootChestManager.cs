/*
 * Keeps a scene-wide list of loot chests and drives their per-frame updates. Chests are recorded
 * only through the Add subject: each pushed chest is appended to lootChests and then announced
 * through the static OnAdd callback. Update forwards ManualUpdate to every non-null chest unless
 * the game is paused. The looted query and the bulk-open method walk the same list.
 */
using TALNENIX.Creators;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class LootChestManager : MMSingleton<LootChestManager>
    {
        public List<LootChest> lootChests = new List<LootChest>();

        public R3.Subject<LootChest> Add => _addSubject;
        public static System.Action<LootChest> OnAdd;

        readonly R3.Subject<LootChest> _addSubject = new R3.Subject<LootChest>();

        protected override void Awake()
        {
            base.Awake();
            // AddTo ties the subscription to this component's lifetime, so chests pushed after it
            // is destroyed are not recorded or announced.
            _addSubject
                .Subscribe(lootChest =>
                {
                    lootChests.Add(lootChest);
                    OnAdd?.Invoke(lootChest);
                })
                .AddTo(this);
        }

        private void Update()
        {
            if (MMPersistentSingleton<GameManager>.Instance.Paused) { return; }

            UpdateLootChests();
        }

        void UpdateLootChests()
        {
            for (int i = 0; i < lootChests.Count; i++)
            {
                LootChest lootChest = lootChests[i];
                if (lootChest != null)
                {
                    lootChest.ManualUpdate();
                }
            }
        }

        /// <summary>
        /// Null entries count as looted, so an empty list, or one holding only null entries,
        /// returns true.
        /// </summary>
        public bool IsAllChestLooted()
        {
            for (int i = 0; i < lootChests.Count; i++)
            {
                LootChest lootChest = lootChests[i];
                if (lootChest != null && !lootChest.IsLooted)
                {
                    return false;
                }
            }

            return true;
        }

        public void OpenAllValidChest()
        {
            for (int i = 0; i < lootChests.Count; i++)
            {
                LootChest lootChest = lootChests[i];
                if (lootChest != null)
                {
                    lootChest.OpenChest();
                }
            }
        }
    }
}
