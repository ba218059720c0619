/*
 * Holds equipment and artifact loot tables and an offer amount for a tutorial chest; a click
 * clears the stored result and calls the result presenters only while a result is set.
 */
using System.Collections.Generic;
using UnityEngine;
using Welnoria;
using TALNENIX.Model;
using TALNENIX.Manager;
using MoreMountains.Tools;

public class TutorialChest : MonoBehaviour
{
    public EquipmentBaseLootTableData equipmentLootTable;
    public ArtifactBaseLootTableData artifactLootTable;
    public int offerAmount = 1;
    List<DataObject> _result;

    public async void OnClickChest()
    {
        _result = null;
        DataLibrary dataLibrary = MMPersistentSingleton<TutorialManager>.Instance.dataLibrary;

        if (_result != null)
        {
            ShowResultPresenter();
        }
    }

    /// <summary>
    /// Shows equipment before artifacts; both base presenter methods are empty and left for
    /// subclasses to override.
    /// </summary>
    protected virtual void ShowResultPresenter()
    {
        ShowEquipmentsPresenter();
        ShowArtifactsPresenter();
    }

    protected virtual void ShowEquipmentsPresenter()
    {

    }

    protected virtual void ShowArtifactsPresenter()
    {

    }
}
