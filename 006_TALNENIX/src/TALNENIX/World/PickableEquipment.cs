/*
 * Equipment drop that works like the artifact drop. On enable, OnDraw takes the dungeon's
 * equipment loot table unless uniqueLootTable is set, peeks the init data it would yield and shows
 * that item's icon. When a player picks it up, it creates the equipment in the game data library,
 * either from the peeked data together with the loot table or straight from the table when nothing
 * was peeked. It then raises OnPicked and creates a second entry in the hero library with the
 * created item's rarity.
 */
using System;
using TALNENIX.Common;
using TALNENIX.Creators;
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class PickableEquipment : PickableDrop
    {
        [SerializeField] private DataLibrary _dataLibrary;
        [SerializeField] private SpriteRenderer _icon;
        [SerializeField] private EquipmentData _initData;
        [SerializeField] private bool uniqueLootTable;

        [SerializeField]
        private EquipmentBaseLootTableData _lootTable;

        public SpriteRenderer Icon => _icon;
        public EquipmentBaseLootTableData LootTable => _lootTable;

        public static event Action<DataObject> OnPicked;

        public override void OnDraw()
        {
            base.OnDraw();
            // Without uniqueLootTable, the serialized table is overwritten by DungeonManager's
            // equipment table on every draw.
            if (uniqueLootTable == false)
            {
                DungeonManager dungeonManager = MMSingleton<DungeonManager>.Instance;
                _lootTable = dungeonManager.EquipmentLootTable;
            }

            if (_lootTable)
            {
                _initData = EquipmentCreator.PeekInitData(_lootTable);
            }

            if (_icon && _initData)
            {
                _icon.sprite = _initData.icon;
            }
        }

        public override bool Pick(Character picker)
        {
            if (picker == null) return false;
            if (picker.CharacterType != Character.CharacterTypes.Player) return false;
            EquipmentData spawnedData = null;
            DataLibrary dataLibrary =
                MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
            if (_initData)
            {
                // Unlike the artifact drop, the loot table is passed along with the peeked data.
                spawnedData = EquipmentCreator.Create(_initData,
                    _lootTable,
                    dataLibrary);
                // Fires before the hero-library entry exists, and with null if creation returned
                // nothing.
                OnPicked?.Invoke(spawnedData);
            }
            else
            {
                spawnedData = EquipmentCreator.Create(_lootTable, dataLibrary);
                OnPicked?.Invoke(spawnedData);
            }

            if (spawnedData != null)
            {
                DataLibrary heroLibrary = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance
                    .GetDataLibrary(TALNENIXDataType.Hero);
                // Rarity is read from the item just created, so the hero entry keeps whatever
                // rarity the first Create produced.
                EquipmentCreator.Create(spawnedData, spawnedData.rarity, heroLibrary);
            }

            return true;
        }
    }
}
