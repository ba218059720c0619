/*
 * Grants a configured list of equipment and tech-tree resources into the TALNENIX data library,
 * optionally only once per save. Give walks each entry, creating equipment with its level and
 * optional auto-equip, and creating resource stacks. In give-once mode it then stores a flag in
 * local storage, saves, and hides a target object. Start reads the same flag, so a giver that has
 * already granted is hidden when the scene loads.
 */
using System.Collections.Generic;
using TALNENIX.Creators;
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria;
using MoreMountains.Tools;
using UnityEngine;

public class EquipmentGiver : MonoBehaviour
{
    [SerializeField] private List<ToGiveEquipmentData> _toGiveList = new List<ToGiveEquipmentData>();

    /// <summary>
    /// With isGiveOnce set but giveOnceKey empty, no flag is stored: the target is still hidden
    /// after giving, but it shows again and can give again on the next load.
    /// </summary>
    [SerializeField] private bool isGiveOnce = false;
    [SerializeField] private string giveOnceKey = "";
    [SerializeField] private GameObject gameObjectToDisable;

    private UnityEngine.Events.UnityAction _comboCompletedAction;

    public List<ToGiveEquipmentData> ToGiveList => _toGiveList;

    private void Start()
    {
        if (isGiveOnce && HasGivenOnce())
        {
            DisableTarget();
            return;
        }
    }

    public void Give()
    {
        if (isGiveOnce && HasGivenOnce())
        {
            return;
        }

        // Without the TALNENIX library nothing is created and the once flag is not set, so a later call
        // can try again.
        DataLibrary talnenixLibrary = TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
        if (talnenixLibrary == null)
        {
            Dradaria.D.LogError("EquipmentGiver: Failed to get TALNENIX inventory");
            return;
        }

        // One entry may carry both equipment and resources; each part is handled on its own, and a
        // failed equipment creation only logs before moving on.
        foreach (var toGive in _toGiveList)
        {
            if (toGive == null)
            {
                continue;
            }

            if (toGive.equipmentData != null)
            {
                var equipment = EquipmentCreator.Create(toGive.equipmentData, toGive.rarity, talnenixLibrary);
                if (equipment != null)
                {
                    equipment.level = toGive.level;
                    if (toGive.IsEquipAuto)
                    {
                        equipment.Equip();
                    }
                }
                else
                {
                    Dradaria.D.LogWarning($"EquipmentGiver: Failed to create equipment {toGive.equipmentData.name}");
                }
            }

            // Resources are skipped when count is zero or negative.
            if (toGive.techtreeResources != null && toGive.count > 0)
            {
                TechtreeResourcesCreator.Create(toGive.count, toGive.techtreeResources, talnenixLibrary);
            }
        }

        Dradaria.D.Log("EquipmentGiver: 지급 완료");

        if (isGiveOnce)
        {
            MarkGivenOnce();
            DisableTarget();
        }
    }

    private bool HasGivenOnce()
    {
        string key = GetOnceKey();
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }

        // The flag counts as set only when the stored int is exactly 1; a missing key reads as 0.
        return TALNENIXSaveLoadManager.Instance.LocalStorage.Get<int>(key, 0) == 1;
    }

    private void MarkGivenOnce()
    {
        string key = GetOnceKey();
        if (string.IsNullOrEmpty(key))
        {
            return;
        }

        TALNENIXSaveLoadManager saveManager = TALNENIXSaveLoadManager.Instance;
        saveManager.LocalStorage.Set(key, 1);
        // Saves straight away instead of waiting for some later save.
        saveManager.Save(false);
    }

    private string GetOnceKey()
    {
        if (!string.IsNullOrEmpty(giveOnceKey))
        {
            // Example: giveOnceKey "Chest1" gives "TALNENIX_EquipmentGiver_Once_Chest1". An empty
            // result turns off the once logic in both callers.
            return $"TALNENIX_EquipmentGiver_Once_{giveOnceKey}";
        }

        return string.Empty;
    }

    private void DisableTarget()
    {
        // Falls back to this giver's own GameObject; Unity's object truthiness also treats a
        // destroyed target as missing.
        GameObject targetObject = gameObjectToDisable ? gameObjectToDisable : gameObject;
        if (targetObject)
        {
            targetObject.SetActive(false);
        }
    }
}
