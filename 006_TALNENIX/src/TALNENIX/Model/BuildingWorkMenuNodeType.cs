/*
 * Building work menu node kinds: Crafting (0) or Grinding (1).
 */
namespace TALNENIX.Model
{
    public enum BuildingWorkMenuNodeType
    {
        Crafting, Grinding
    }
}
