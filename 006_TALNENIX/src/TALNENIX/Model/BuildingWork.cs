/*
 * A timed work item tied to a building by GUID, with start and end in Unix seconds that are
 * compared against the network clock to get progress. A static field caches the latest end time
 * across all runtime works, and SerializedBuildingWork carries the GUID and times for saving.
 */
using System;
using System.Linq;
using Welnoria;
using UnityEngine;
using Dradaria.Network;
using Dradaria;

namespace TALNENIX.Model
{
    public class BuildingWork : DataObject
    {
        public MaterialResources MainMaterialResource;
        public string buildingGUID;
        public long startTime;
        public long endTime;

        public static long MaxEndTimeWorkTime = -1;
        /// <summary>
        /// Recomputes the shared static maximum endTime over every runtime BuildingWork; at least
        /// one must exist, since Enumerable.Max on an empty sequence of long throws.
        /// </summary>
        public void UpdateMaxEndTimeWork()
        {
            MaxEndTimeWorkTime = relatedLibraryObject.GetAllRuntimeDataObjectsByType(
                    typeof(BuildingWork))
                .Select(x => (BuildingWork)x)
                .Max(x => x.endTime);
        }

        /// <summary>
        /// Fraction of start-to-end time elapsed: start 100, end 200, now 150 gives TimeLeft 50 and
        /// Duration 100, so 0.5; at or after the end it returns exactly 1.
        /// </summary>
        public float Progress
        {
            get
            {
            
                var now = NetworkService.Instance.NowUnixSecond;

                var TimeLeft = endTime - now;
                TimeLeft = TimeLeft > 0 ? TimeLeft : 0;

                if (TimeLeft == 0) return 1;

                var Duration = endTime - startTime;

                return (float)(Duration - TimeLeft) / Duration;
            }
        }

        public bool IsDone => Progress >= 1.0f;

        /// <summary>
        /// Only a non-runtime instance clones, and only when the type is marked for runtime
        /// serialization; icon and buildingGUID are the fields copied explicitly here.
        /// </summary>
        public override void CloneToRuntimeLibrary(GameObject _ownerGameObject = null)
        {
            // Only clone Runtime Data when Data is Runtime Serialization
            if (relatedLibraryObject != null)
            {
                if (!relatedLibraryObject.IsRuntimeSerialization(GetType().Name)) return;
      
                if (!isRuntimeInstance)
                {
                    BuildingWork localDataTyped =  relatedLibraryObject.CloneDataObjectToRuntime(this, _ownerGameObject) as BuildingWork;
                    localDataTyped.icon = icon;
                    localDataTyped.buildingGUID = buildingGUID;
                }
            }
        }
        public override SerializableDataObject GetSerializedData() {
            return new SerializedBuildingWork(this);
        }

    }

    public class SerializedBuildingWork : SerializableDataObject {
        public string buildingGUID;
        public long startTime;
        public long endTime;

        public SerializedBuildingWork(BuildingWork _value) {
            buildingGUID = _value.buildingGUID;
            startTime = _value.startTime;
            endTime = _value.endTime;
        }
    }
}
