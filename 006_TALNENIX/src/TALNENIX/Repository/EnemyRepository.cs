using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using System.Collections.Generic;
using System.Linq;

namespace TALNENIX.Repository
{
    public class EnemyRepository
    {
        private DataLibrary _dataLibrary;
        private static EnemyRepository _instance;
        private Dictionary<string, EnemyData> _enemyDataTable;
        private Dictionary<string, EnemyState> _enemyTable;

        public static EnemyRepository Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EnemyRepository();
                }
                return _instance;
            }
        }

        private EnemyRepository()
        {
            this._enemyDataTable = new Dictionary<string, EnemyData>();
            this._enemyTable = new Dictionary<string, EnemyState>();
        }

        /// <summary>
        /// Also empties the runtime enemy table, so enemies created before a reload are lost.
        /// </summary>
        public void Initialize()
        {
            this._enemyDataTable.Clear();
            this._enemyTable.Clear();

            // The library's type query matches the exact type, so each kind of enemy kept in the
            // dungeon library (bosses and mini bosses too) is asked for.
            var library = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.Dungeon);
            var enemyDatas = new[] { typeof(EnemyData), typeof(BossData), typeof(MiniBossData) }
                .SelectMany(type => library.GetAllInitialDataObjectsByType(type, true))
                .Select(x => x as EnemyData).ToList();

            foreach (var enemyData in enemyDatas)
            {
                // Throws on a duplicate initialGuid, leaving the table partly filled.
                this._enemyDataTable.Add(enemyData.initialGuid, enemyData);
            }

        }

        public bool TryGetEnemyData(string id, out EnemyData enemyData)
        {
            return this._enemyDataTable.TryGetValue(id, out enemyData);
        }


        public void CreateEnemy(EnemyState enemy)
        {
            // Throws if the id is already present. UpdateEnemy inserts or replaces instead.
            this._enemyTable.Add(enemy.Id, enemy);
        }

        public IEnumerable<EnemyData> GetAllEnemyData()
        {
            // This is a live view, so it follows later Initialize calls, and enumerating it during
            // one throws.
            return _enemyDataTable.Values;
        }


        #region 업데이트(CRUD)

        public bool TryGetEnemy(string id, out EnemyState enemy)
        {
            // A dictionary lookup throws on a null key, so null and empty ids report not found.
            if (string.IsNullOrEmpty(id))
            {
                enemy = null;
                return false;
            }
            return _enemyTable.TryGetValue(id, out enemy);
        }

        public void UpdateEnemy(EnemyState enemy)
        {
            _enemyTable[enemy.Id] = enemy;
        }

        public void DeleteEnemy(string id)
        {
            // A missing id does nothing, but a null id throws.
            _enemyTable.Remove(id);
        }

        #endregion
    }
}
