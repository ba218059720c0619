/*
 * Request that carries only the initial id of the building to spawn.
 */
using TALNENIX.Common;
using Welnoria.Attributes;

namespace TALNENIX.Model
{
    public class RequestSpawnBuilding
    {
        public string InitialIdToSpawn;
    }
}
