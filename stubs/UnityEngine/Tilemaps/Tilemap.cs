// Stand-in for UnityEngine.Tilemaps: the project only imports the namespace; Tilemap exists as a
// plain component.
namespace UnityEngine.Tilemaps
{
    public partial class Tilemap : Behaviour { }
}
