/*
 * ScriptableObject asset holding a data library reference and the adventure mode entry cost.
 */
using Welnoria;
using MoreMountains.InventoryEngine;
using UnityEngine;

namespace TALNENIX.Model
{
  [System.Serializable]
  public class AdventureModeGlobalConfig : ScriptableObject
  {
    public DataLibrary dataLibary;
    public CostMeta enterCost;
  }
}
