/*
 * A drop that picks in advance which artifact it will give and shows that artifact's icon, then
 * creates the artifact when a player picks it up. OnDraw runs from PickableDrop.OnEnable. Unless
 * uniqueLootTable is set, it swaps in the dungeon's shared artifact loot table, then peeks the
 * init data that table yields. Pick builds from that peeked data when it exists, falls back to
 * rolling the loot table, and then makes a second entry in the hero library.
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
    public class PickableArtifact : PickableDrop
    {
        [SerializeField] private DataLibrary _dataLibrary;
        [SerializeField] private SpriteRenderer _icon;
        [SerializeField] private ArtifactData _initData;
        [SerializeField] private bool uniqueLootTable;

        [SerializeField] private ArtifactBaseLootTableData _lootTable;

        public static event Action<DataObject> OnPicked;

        public SpriteRenderer Icon => _icon;
        public ArtifactBaseLootTableData LootTable => _lootTable;

        public override void OnDraw()
        {
            base.OnDraw();
            // Without uniqueLootTable, the serialized table is replaced by DungeonManager's
            // artifact table every time the drop is drawn.
            if (uniqueLootTable == false)
            {
                DungeonManager dungeonManager = MMSingleton<DungeonManager>.Instance;
                _lootTable = dungeonManager.ArtifactLootTable;
            }

            // With no table, _initData keeps its serialized value and the icon uses it.
            if (_lootTable)
            {
                _initData = ArtifactCreator.PeekInitData(_lootTable);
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
            ArtifactData spawnedData = null;
            DataLibrary dataLibrary = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);

            if (_initData)
            {
                spawnedData = ArtifactCreator.Create(_initData, dataLibrary);
                // Listeners are notified before the hero-library entry is made, and receive null
                // if creation returned nothing.
                OnPicked?.Invoke(spawnedData);
            }
            else
            {
                spawnedData = ArtifactCreator.Create(_lootTable, dataLibrary);
                OnPicked?.Invoke(spawnedData);
            }

            // Only a successfully created artifact is passed on to the second Create, which uses
            // the hero library.
            if (spawnedData != null)
            {
                DataLibrary heroLibrary = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance
                    .GetDataLibrary(TALNENIXDataType.Hero);
                ArtifactCreator.Create(spawnedData, heroLibrary);
            }

            return true;
        }
    }
}
