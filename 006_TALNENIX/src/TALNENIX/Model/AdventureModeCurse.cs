/*
 * Curse assets register themselves by CurseType in a static dictionary when enabled and are
 * removed when destroyed; lookups read that dictionary. Applying a curse wraps the asset in a
 * CurseActor and adds it to the hero, and the shine variant converts that actor to a shine first.
 * CheckCurseIsStillRemain counts battle nodes on the map's progress path reached after the curse
 * was applied.
 */
using Welnoria.Localization;
using UnityEngine;
using System.Collections.Generic;
using TALNENIX.World;
using MoreMountains.Tools;using TALNENIX.Manager;
using TALNENIX.Common;
using Dradaria;
using System.Linq;

namespace TALNENIX.Model
{
  [System.Serializable]
  public class AdventureModeCurse : ScriptableObject
  {
    public CurseType type;
    public Sprite curseIcon;
    public Sprite shineIcon;
	
    public UILocalization curseName;
    public UILocalization curseDesc;
    public UILocalization shineName;
    public UILocalization shineDesc;
    public int needBattleCountForShine = 1;

    protected static readonly Dictionary<CurseType, AdventureModeCurse> CachedObjects = new();

    public static AdventureModeCurse GetCurseByType(CurseType type)
    {
        if (CachedObjects.TryGetValue(type, out var result))
            return result;

        return null;
    }
    
    public static List<AdventureModeCurse> GetAllCurses()
    {
        // Builds a new list from the dictionary values, so callers can change it without touching
        // the cache. Its order is not defined.
        return CachedObjects.Values.ToList();
    }

    /// <summary>
    /// The parameterless overloads apply the curse or shine with cursedAt set to 0.
    /// </summary>
    protected virtual void AddCurseToHero()
    {
      AddCurseToHero(0);
    }

    protected virtual void AddShineToHero()
    {
      AddShineToHero(0);
    }

    public virtual void AddCurseToHero(int cursedAt)
    {
      var curse = new CurseActor(this, cursedAt);
      MMSingleton<HeroManager>.Instance.Hero.AddCurse(curse);
    }

    public virtual void AddShineToHero(int cursedAt)
    {
      var curse = new CurseActor(this, cursedAt);
      curse.MakeCurseToShine();
      MMSingleton<HeroManager>.Instance.Hero.AddShine(curse);
    }

    /// <summary>
    /// Only path indices strictly greater than cursedAt count, and only Normal, Elite and Boss
    /// nodes. For example, with cursedAt 2 and path [1, 3, 5], where 3 is Normal and 5 is Boss, the
    /// count is 2. With needBattleCountForShine 2 this returns false, so the curse no longer
    /// remains.
    /// </summary>
    public static bool CheckCurseIsStillRemain(AdventureModeMap map, int cursedAt, int needBattleCountForShine)
    {
      int battleCount = 0;
      foreach (var pathIndex in map.progressPath)
      {
        if (cursedAt < pathIndex)
        {
          var mapType = map.GetNode(pathIndex).mapNodeData.type;

          switch (mapType)
          {
            case AdventureModeMapType.Normal:
            case AdventureModeMapType.Elite:
            case AdventureModeMapType.Boss:
              battleCount++;
              break;
          }
        }
      }
      
      return battleCount < needBattleCountForShine;
    }

    protected void OnEnable()
    {
      // A second asset with the same type is not cached; the first one registered stays.
      if(!CachedObjects.TryAdd(type, this))
      {
        D.Warn($"Same Type Curse is Registered: {name}");
        return;
      }
    }

    protected void OnDestroy()
    {
      if(CachedObjects.ContainsKey(type))
      {
        CachedObjects.Remove(type);
      }
    }
  }
}
