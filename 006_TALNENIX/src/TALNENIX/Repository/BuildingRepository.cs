/*
 * Keeps one shared lookup of building definitions, loaded from the TALNENIX data library by the
 * save-load manager and keyed by each definition's initialGuid, plus a table of building instances
 * keyed by InitialId. Initialize must run before lookups return anything, and calling it again
 * empties both tables and reloads the definitions.
 */
namespace TALNENIX.Repository
{
    using TALNENIX.Manager;
    using TALNENIX.Model;
    using Welnoria;
    using Dradaria;
    using MoreMountains.Tools;
    using System.Collections.Generic;
    using System.Linq;

    public class BuildingRepository
    {

        private static BuildingRepository _instance;
        private Dictionary<string, BuildingData> _buildingDataTable;
        private Dictionary<string, Building> _buildingTable;

        /// <summary>
        /// Created on first access; the private constructor keeps every caller on this one
        /// instance.
        /// </summary>
        public static BuildingRepository Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BuildingRepository();
                }
                return _instance;
            }
        }

        public Dictionary<string, BuildingData> BuildingDataTable
        {
            get
            {
                return _buildingDataTable;
            }
        }

        private BuildingRepository()
        {
            this._buildingDataTable = new Dictionary<string, BuildingData>();
            this._buildingTable = new Dictionary<string, Building>();
        }

        public void Initialize()
        {
            this._buildingDataTable.Clear();
            this._buildingTable.Clear();

            // Dictionary.Add below throws ArgumentException if two definitions share an
            // initialGuid, so duplicate GUIDs in the library stop the load part-way.
            var buildingDatas = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance
                .GetDataLibrary(TALNENIXDataType.TALNENIX)
                .GetAllInitialDataObjectsByType(typeof(BuildingData), true).Cast<BuildingData>().ToList();

            foreach (var buildingData in buildingDatas)
            {
                this._buildingDataTable.Add(buildingData.initialGuid, buildingData);
            }
        }

        public bool TryGetBuildingData(string id, out BuildingData BuildingData)
        {
            // Returns false with a null out value when the id was not loaded; a null id makes
            // TryGetValue throw.
            return this._buildingDataTable.TryGetValue(id, out BuildingData);
        }

        public void CreateBuilding(Building Building)
        {
            if (Building == null || string.IsNullOrEmpty(Building.InitialId))
            {
                D.Warn("CreateBuilding: invalid building or InitialId");
                return;
            }
            // The first building registered under an InitialId is kept; later ones with the same
            // id are logged and ignored.
            if (this._buildingTable.ContainsKey(Building.InitialId))
            {
                D.Log($"CreateBuilding: already exists, skip. id={Building.InitialId}");
                return;
            }
            this._buildingTable.Add(Building.InitialId, Building);
        }
    }
}
