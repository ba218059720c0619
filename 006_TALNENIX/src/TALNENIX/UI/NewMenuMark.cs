/*
 * Shows or hides a "new" badge based on counts of new equipment, artifacts and characters.
 * OnEnable registers artifact, equipment and character-count listeners and runs UpdateNewMenuMark,
 * which waits until the new-item manager exists and no popup is open, then reads the counts.
 * Resource and skill handlers work out how many skills can be unlocked or levelled with current
 * resources and store that total in local storage under the skill count key. They then refresh the
 * badge.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Welnoria.Techtree;
using MoreMountains.Tools;
using UnityEngine;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;

namespace TALNENIX.UI
{
  public class NewMenuMark : MonoBehaviour
  {
    [SerializeField]
    private GameObject newMenuMark;

    /// <summary>
    /// Because the method is async void, the first refresh does not hold up enabling; listeners are
    /// registered before it, so changes during the wait trigger their own refresh.
    /// </summary>
    private async void OnEnable()
    {
      ArtifactEvent.Register(OnArtifactNewStatusChanged);
      EquipmentEvent.Register(OnEquipmentNewStatusChanged);
      CharacterSelectSubPage.NewCharacterCountChanged += OnNewCharacterCountChanged;

      await UpdateNewMenuMark();
    }

    /// <summary>
    /// Removes only the three listeners added in OnEnable.
    /// </summary>
    private void OnDisable()
    {
      ArtifactEvent.Unregister(OnArtifactNewStatusChanged);
      EquipmentEvent.Unregister(OnEquipmentNewStatusChanged);

      CharacterSelectSubPage.NewCharacterCountChanged -= OnNewCharacterCountChanged;
    }

    private void OnArtifactNewStatusChanged(ArtifactEventTypes eventType, ArtifactData newArtifact, ArtifactData oldArtifact)
    {
      // Only a change to an artifact's new status affects the badge; other artifact events are
      // ignored.
      if (eventType == ArtifactEventTypes.NewStatusChanged)
      {
        UpdateNewMenuMark().Forget();
      }
    }

    private void OnEquipmentNewStatusChanged(EquipmentEventTypes eventType, EquipmentData newEquipment, EquipmentData oldEquipment)
    {
      if (eventType == EquipmentEventTypes.NewStatusChanged)
      {
        UpdateNewMenuMark().Forget();
      }
    }

    private void SetNewSkillCount(int count)
    {
      // Writes the count to local storage; UpdateNewMenuMark reads new-character data but not this
      // key.
      MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.SKILL_NEW_COUNT, count);
    }

    public async UniTask UpdateNewMenuMark()
    {
      try
      {
        // The token is cancelled when this object is destroyed; the wait loop then throws
        // OperationCanceledException, which is caught below and leaves the badge unchanged.
        var token = this.GetCancellationTokenOnDestroy();
        if (newMenuMark == null)
        {
          return;
        }

        if (MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX) == null)
        {
          return;
        }

        // Polls once per frame until the manager exists and PopupManager.IsAnyOpen reports false.
        while (!MMSingleton<NewItemStateManager>.HasInstance || PopupManager.IsAnyOpen(PopupType.None))
        {
          await UniTask.Yield(token);
        }

        int equipmentNewCount = MMSingleton<NewItemStateManager>.Instance.GetEquipmentNewTotalCount();
        int artifactNewCount = MMSingleton<NewItemStateManager>.Instance.GetArtifactNewTotalCount();
        // The skill term stays at zero here, so the badge follows only the equipment, artifact and
        // new-character counts.
        int skillNewCount = 0;
        // Counts entries in the saved new-character list; a missing key yields an empty list and a
        // count of zero.
        int newCharacterCount = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get<System.Collections.Generic.List<string>>(LocalSaveKey.NEW_CHARACTER_LIST, new System.Collections.Generic.List<string>()).Count;

        // For example, 0 equipment, 2 artifacts and 0 characters shows the badge, and all zeros
        // hides it.
        bool hasNewItems = artifactNewCount > 0 || equipmentNewCount > 0 || skillNewCount > 0 || newCharacterCount > 0;

        newMenuMark.SetActive(hasNewItems);
      }
      catch (OperationCanceledException)
      {
      }
    }

    /// <summary>
    /// Counts locked skills whose unlock cost can be paid now, comparing the cost with the resource
    /// found by guid in the related library's runtime clone; returns -1 when the library or the
    /// skill data is missing.
    /// </summary>
    int HasUnlockableSkill()
    {
      int requiresUnlockNewCount = 0;
      var dataLibrary = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
      if (dataLibrary == null)
      {
        return -1;
      }
      var dataObjects = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(SkillUnlockData), false);
      if (dataObjects == null)
      {
        return -1;
      }

      var currentHeroType = MMSingleton<CharacterManager>.Instance.CurrentHero;
      if (MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Has(LocalSaveKey.LAST_SELECTED_HERO_TYPE))
      {
        var lastSelectedHeroType = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get(LocalSaveKey.LAST_SELECTED_HERO_TYPE, HeroType.Yuri);
        bool isValidHero = MMSingleton<CharacterManager>.Instance.CheckIsValidHero(lastSelectedHeroType);
      }

      foreach (var dataObject in dataObjects)
      {
        var skillUnlockData = dataObject as SkillUnlockData;
        // Skills that are already unlocked, and those without a cost or resource, are not counted.
        if (skillUnlockData == null || skillUnlockData.Unlocked)
        {
          continue;
        }

        SkillUnlockData.ActionCost actionCost = skillUnlockData.GetUnlockCost();
        if (actionCost == null)
        {
          continue;
        }

        if (actionCost.resource == null)
        {
          continue;
        }

        TechtreeResources playerResource = skillUnlockData.relatedLibraryObject?.GetInitialDataObjectByGuid(actionCost.resource.guid, null)?.runtimeClone as TechtreeResources;

        if (playerResource == null)
        {
          continue;
        }

        // Equal counts as affordable: a value of 5 against a cost of 5 adds one.
        if (playerResource.value >= actionCost.amount)
        {
          requiresUnlockNewCount++;
        }
      }

      return requiresUnlockNewCount;
    }

    /// <summary>
    /// Counts unlocked skills for the chosen hero that still have a level to buy and whose next
    /// level cost is covered; -1 means the data is missing.
    /// </summary>
    int HasUpgradeableSkill()
    {
      int hasUpgradeableSkillCount = 0;
      var dataLibrary = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
      if (dataLibrary == null)
      {
        return -1;
      }
      var dataObjects = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(SkillUnlockData), false);
      if (dataObjects == null)
      {
        return -1;
      }

      // The current hero's type is the default; a saved last-selected hero replaces it only when
      // CharacterManager accepts it as valid.
      var currentHeroType = MMSingleton<CharacterManager>.Instance.CurrentHero.Type;
      if (MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Has(LocalSaveKey.LAST_SELECTED_HERO_TYPE))
      {
        var lastSelectedHeroType = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get(LocalSaveKey.LAST_SELECTED_HERO_TYPE, HeroType.Yuri);
        bool isValidHero = MMSingleton<CharacterManager>.Instance.CheckIsValidHero(lastSelectedHeroType);
        if (isValidHero)
        {
          currentHeroType = lastSelectedHeroType;
        }
      }
      foreach (var dataObject in dataObjects)
      {
        var skillUnlockData = dataObject as SkillUnlockData;
        if (skillUnlockData == null)
        {
          continue;
        }

        // 현재 캐릭터 타입과 맞지 않으면 계산 제외
        if (skillUnlockData.DiscreteHeroTypes.Count > 0 && !skillUnlockData.DiscreteHeroTypes.Contains(currentHeroType))
        {
          // An empty hero list lets a skill count for every hero; only a non-empty list filters.
          continue;
        }

        // Unlocked이면서 레벨업이 가능한 경우
        if (skillUnlockData.Unlocked && skillUnlockData.LevelUpActions != null &&
            skillUnlockData.Level < skillUnlockData.LevelUpActions.Count)
        {
          // Level indexes the next level's cost: with three level-up actions, levels 0 to 2 are
          // checked and level 3 is skipped by the condition above.
          SkillUnlockData.ActionCost actionCost = skillUnlockData.GetLevelUpCost(skillUnlockData.Level);
          if (actionCost == null)
          {
            continue;
          }

          if (actionCost.resource == null)
          {
            continue;
          }

          TechtreeResources playerResource = skillUnlockData.relatedLibraryObject?.GetInitialDataObjectByGuid(actionCost.resource.guid, null)?.runtimeClone as TechtreeResources;

          if (playerResource == null)
          {
            continue;
          }

          if (playerResource.value >= actionCost.amount)
          {
            hasUpgradeableSkillCount++;
          }
        }
      }

      return hasUpgradeableSkillCount;
    }

    /// <summary>
    /// Hooks OnResourceValueChanged to each resource used by an unlock or level-up cost; removing
    /// before adding keeps a single subscription per resource even when several skills share it.
    /// </summary>
    private void SubscribeToPointEvents()
    {
      var dataLibrary = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
      if (dataLibrary == null)
      {
        return;
      }
      var dataObjects = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(SkillUnlockData), false);

      foreach (var dataObject in dataObjects)
      {
        var skillUnlockData = dataObject as SkillUnlockData;
        if (skillUnlockData == null)
        {
          continue;
        }

        // UnlockAction의 리소스 이벤트 등록
        if (skillUnlockData.UnlockAction?.cost?.resource != null)
        {
          if (skillUnlockData.UnlockAction.cost.resource.runtimeClone is TechtreeResources unlockResource && unlockResource != null)
          {
            unlockResource.OnValueChanged -= OnResourceValueChanged;
            unlockResource.OnValueChanged += OnResourceValueChanged;
          }
        }

        // LevelUpActions의 리소스 이벤트 등록
        if (skillUnlockData.LevelUpActions != null)
        {
          foreach (SkillUnlockData.LevelUpAction levelUpAction in skillUnlockData.LevelUpActions)
          {
            if (levelUpAction.cost?.resource != null)
            {
              if (levelUpAction.cost.resource.runtimeClone is TechtreeResources levelUpResource && levelUpResource != null)
              {
                levelUpResource.OnValueChanged -= OnResourceValueChanged;
                levelUpResource.OnValueChanged += OnResourceValueChanged;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Mirrors SubscribeToPointEvents and removes the same handler from the same resources.
    /// </summary>
    private void UnsubscribeFromPointEvents()
    {
      var dataLibrary = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
      if (dataLibrary == null)
      {
        return;
      }
      var dataObjects = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(SkillUnlockData), false);

      foreach (var dataObject in dataObjects)
      {
        var skillUnlockData = dataObject as SkillUnlockData;
        if (skillUnlockData == null)
        {
          continue;
        }

        // UnlockAction의 리소스 이벤트 해제
        if (skillUnlockData.UnlockAction?.cost?.resource != null)
        {
          if (skillUnlockData.UnlockAction.cost.resource.runtimeClone is TechtreeResources unlockResource && unlockResource != null)
          {
            unlockResource.OnValueChanged -= OnResourceValueChanged;
          }
        }

        // LevelUpActions의 리소스 이벤트 해제
        if (skillUnlockData.LevelUpActions != null)
        {
          foreach (SkillUnlockData.LevelUpAction levelUpAction in skillUnlockData.LevelUpActions)
          {
            if (levelUpAction.cost?.resource != null)
            {
              if (levelUpAction.cost.resource.runtimeClone is TechtreeResources levelUpResource && levelUpResource != null)
              {
                levelUpResource.OnValueChanged -= OnResourceValueChanged;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Stores the sum of the two counts, then refreshes the badge; the new resource value itself is
    /// not used.
    /// </summary>
    private void OnResourceValueChanged(int newValue)
    {
      SetNewSkillCount(HasUnlockableSkill() + HasUpgradeableSkill());
      UpdateNewMenuMark().Forget();
    }

    /// <summary>
    /// Listens to the unlock and level-up events of each skill so that OnSkillChanged recomputes
    /// the stored count.
    /// </summary>
    private void SubscribeToSkillEvents()
    {
      var dataLibrary = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
      if (dataLibrary == null) return;

      var skillUnlockDatas = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(SkillUnlockData), false)
        .Cast<SkillUnlockData>().ToList();

      foreach (var skillUnlockData in skillUnlockDatas)
      {
        skillUnlockData.UnlockEvent += OnSkillChanged;
        skillUnlockData.LevelUpEvent += OnSkillChanged;
      }
    }

    private void UnsubscribeFromSkillEvents()
    {
      var dataLibrary = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
      if (dataLibrary == null) return;

      var skillUnlockDatas = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(SkillUnlockData), false)
        .Cast<SkillUnlockData>().ToList();

      foreach (var skillUnlockData in skillUnlockDatas)
      {
        skillUnlockData.UnlockEvent -= OnSkillChanged;
        skillUnlockData.LevelUpEvent -= OnSkillChanged;
      }
    }

    private void OnSkillChanged(SkillUnlockData skill)
    {
      SetNewSkillCount(HasUnlockableSkill() + HasUpgradeableSkill());
      UpdateNewMenuMark().Forget();
    }

    /// <summary>
    /// Public entry point that lets other code refresh the badge after the skill count changes.
    /// </summary>
    public void OnNewSkillCountChanged()
    {
      UpdateNewMenuMark().Forget();
    }

    private void OnNewCharacterCountChanged()
    {
      UpdateNewMenuMark().Forget();
    }
  }
}
