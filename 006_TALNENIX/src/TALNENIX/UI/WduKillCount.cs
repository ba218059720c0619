/*
 * Shows the dungeon kill count. Start seeds the count from DungeonManager.KillCount. Each
 * EnemyKilled DungeonEnemyStatusEvent received while enabled then adds one, unless its origin is
 * Dungeon.
 */
using TALNENIX.Manager;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
  public class WduKillCount : MonoBehaviour
  {
    int killCount;
    public Text countText;

    void Start()
    {
      killCount = MMSingleton<DungeonManager>.Instance.KillCount;
      UpdateText();
    }


    void UpdateText()
    {
      countText.text = killCount.ToString();
    }

    protected virtual void OnEnable()
    {
      DungeonEnemyStatusEvent.Register(OnDungeonEvent);
    }

    protected virtual void OnDisable()
    {
      DungeonEnemyStatusEvent.Unregister(OnDungeonEvent);
    }

    public virtual void OnDungeonEvent(DungeonEnemyStatusTypes enemyStatusType, EventOriginType originType)
    {
      // Only EnemyKilled events count, and those with a Dungeon origin are left out of the
      // on-screen count.
      if (enemyStatusType != DungeonEnemyStatusTypes.EnemyKilled || originType == EventOriginType.Dungeon)
      {
        return;
      }

      killCount++;
      UpdateText();
    }
  }
}
