/*
 * A chest that opens once the current hero's magnetic enabler accepts it, checked whenever
 * something outside calls ManualUpdate. Opening plays the open feedback, waits its total duration,
 * then spawns loot through LootActor and plays the loot feedback. Awake initializes both feedbacks
 * and registers the chest with LootChestManager. Each enable resets the flags and scale, so a
 * re-enabled chest can open again.
 */
using System.Collections;
using TALNENIX.Loot;
using TALNENIX.Manager;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World {
  [RequireComponent(typeof(LootActor))]
  public class LootChest : MonoBehaviour {
    [Tooltip("whether the object is active right now or not")]
    public bool active = true;

    [Tooltip("Object to loot")]
    public LootActor lootActor;

    public MMF_Player OpenFeedback;
    public MMF_Player LootFeedback;

    bool _isOpened = false;
    private bool _isLooted;

    /// <summary>
    /// Null when the current hero has no actor, which CheckHeroIsClose treats as not close.
    /// </summary>
    HeroActor Hero {
      get {
        var heroInfo = MMSingleton<CharacterManager>.Instance.CurrentHero;
        if (heroInfo.Actor == null)
          return null;
        return heroInfo.Actor;
      }
    }
    public bool IsOpened => _isOpened;
    public bool IsLooted => _isLooted;

    #region init

    private void Awake() {
      Initialization();
    }

    private void OnEnable() {
      ResetState();
    }

    private void Initialization() {
      OpenFeedback?.Initialization(false);
      LootFeedback?.Initialization(false);
      MMSingleton<LootChestManager>.Instance.Add.OnNext(this);
    }

    void ResetState() {
      active = true;
      _isOpened = false;
      _isLooted = false;
      transform.localScale = Vector3.one;
    }
    #endregion

    public void ManualUpdate() {
      if (!active)
        return;
      if (_isOpened)
        return;

      if (CheckHeroIsClose()) {
        OpenChest();
      }
    }

    bool CheckHeroIsClose() {
      if (Hero == null)
        return false;
      var magneticEnabler = Hero.magneticEnabler;
      if (magneticEnabler == null)
        return false;
      return magneticEnabler.IsValidLootChest(this);
    }

    /// <summary>
    /// The chest is marked opened before the active check, so opening an inactive chest spawns no
    /// loot and blocks later opens until OnEnable resets it.
    /// </summary>
    public void OpenChest() {
      if (_isOpened)
        return;
      _isOpened = true;

      if (!active)
        return;

      if (OpenFeedback) {
        OpenFeedback.PlayFeedbacks();
        // A 1.5 second open feedback delays the loot by 1.5 seconds.
        StartCoroutine(DelaySpawnLootRoutine(OpenFeedback.TotalDuration));
      } 
      else {
        SpawnLoot();
      }
    }

    IEnumerator DelaySpawnLootRoutine(float delay) {
      yield return new WaitForSeconds(delay);
      SpawnLoot();
    }

    /// <summary>
    /// Clearing active stops further ManualUpdate checks.
    /// </summary>
    protected virtual void SpawnLoot() {
      if (_isLooted)
        return;
      _isLooted = true;
      lootActor.SpawnLoot(0f);
      active = false;
      LootFeedback?.PlayFeedbacks();
    }
  }
}
