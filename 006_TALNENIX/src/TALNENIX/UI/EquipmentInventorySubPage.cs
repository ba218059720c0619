/*
 * Lists the unequipped equipment for one slot category in a scrolling grid. The currently drawn
 * equipped piece goes first, and null cells pad the grid to at least 30. The page runs in one of
 * two modes, held in currentState. In equipment change mode, an event-system selection picks the
 * piece shown in the selected drawer and sets the equip and detach buttons. In artifact equip
 * mode, a selection of artifact slots toggles the attach and detach buttons and sets the detach
 * price. Selections arrive through a subscription made in OnEnable. The equip, detach and back
 * actions publish the static EquipmentChanged event, and equipping also checks two achievements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria;
using Dradaria;
using Dradaria.Extensions;
using MyBox;
using R3;
using R3.Triggers;
using TMPro;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.TextCore.Text;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace TALNENIX.UI {
  public class EquipmentInventorySubPage : BaseSubPage {
    /// <summary>
    /// SortInventoryView sends every value through its default branch, so the key changes nothing
    /// yet beyond what OnSortButtonClicked cycles.
    /// </summary>
    [SerializeField] private InventorySortType inventorySortType = InventorySortType.SortByRarity;
    [SerializeField] private List<InventorySortType> sortTypeList = new() {InventorySortType.SortByRarity};
    /// <summary>
    /// Minimum cell count for the grid: with 4 entries, DoRefreshInventoryView appends 26 null
    /// cells.
    /// </summary>
    private readonly int DEFAULT_RENDER_COUNT = 30;
    [SerializeField] private AchievementData equipAllEquipment;
    [SerializeField] private AchievementData _allLegendaryMaxLevelAchievement;
    [SerializeField] private DataLibrary equipmentInventory;
    [SerializeField] private DataLibrary artifactInventory;
    [SerializeField] private EquipmentCategoryHolder equipmentInventoryHolder;
    [SerializeField] private EquipmentInfoHUD equippedEquipmentInfoDrawer;
    [SerializeField] private EquipmentInfoHUD selectedEquipmentInfoDrawer;
    /// <summary>
    /// Filters the grid and supplies the title's localization key; OnEquipButtonClicked overwrites
    /// it from the equipped piece's target.
    /// </summary>
    [SerializeField] private InventoryTabType selectedType;
    [SerializeField] private EquipmentData selectedData;
    [SerializeField] private EquipmentData equippedData;
    [SerializeField] private EnhancedGridScrollController scrollController;
    /// <summary>
    /// Reused across refreshes and holds, in order, the equipped entry, the sorted inventory and
    /// the null padding. OnHide passes it to the new-item manager.
    /// </summary>
    private List<EquipmentData> displayList = new();
    private EquipInventoryState currentState;

    public override SubPageType Type {
      get { return SubPageType.EquipmentInventory; }
    }


    protected override void Awake() {
      base.Awake();
    }

    #region Subscription

    private IDisposable _onSelectSubscription;

    /// <summary>
    /// Subscribing on enable and disposing on disable limits selection handling to while the page
    /// is enabled; AddTo(this) also ties the subscription to the component's lifetime.
    /// </summary>
    private void OnEnable() {
      _onSelectSubscription = MMPersistentSingleton<EventSystemSelecterManager>.Instance.Selected.Subscribe(x => {
        OnEventSystemSelectEvent(x);
      }).AddTo(this);
    }

    private void OnDisable() {
      _onSelectSubscription?.Dispose();
    }

    #endregion
    #region Launch

    /// <summary>
    /// Each drawer is redrawn only when it has data, so showing the page with nothing chosen leaves
    /// the drawers as they were.
    /// </summary>
    public override void OnShow() {
      base.OnShow();
      RefreshInventoryView();
      if (equippedData != null)
        equippedEquipmentInfoDrawer.Draw(equippedData, RarityType.None);
      if (selectedData != null)
        selectedEquipmentInfoDrawer.Draw(selectedData, RarityType.None);
    }

    public override void OnHide() {
      base.OnHide();
      if (isOpen) {
        MMSingleton<NewItemStateManager>.Instance.RemoveNewItemIcons(displayList);
      }
    }

    #endregion

    public void SelectType(InventoryTabType type) {
      D.Log($"SetTargetType: {type}");
      selectedType = type;
    }

    /// <summary>
    /// Draw runs before SetSelectedSlotIndex, so the slot index applies to the newly drawn piece.
    /// </summary>
    public void SetSelected(EquipmentData data, int selectedSlotIndex = 0) {
      selectedData = data;
      selectedEquipmentInfoDrawer.Draw(selectedData, RarityType.None);
      selectedEquipmentInfoDrawer.SetSelectedSlotIndex(selectedSlotIndex);
    }

    public void SetEquipped(EquipmentData data) {
      equippedData = data;
      equippedEquipmentInfoDrawer.Draw(equippedData, RarityType.None);
    }


    #region InventoryView

    /// <summary>
    /// Coroutines can't start on an inactive component, so an inactive page refreshes at once and
    /// an active one waits a frame.
    /// </summary>
    public void RefreshInventoryView() {
      if (!isActiveAndEnabled) {
        DoRefreshInventoryView();
      }
      else {
        StartCoroutine(CoRefresh());
      }
    }

    private IEnumerator CoRefresh() {
      yield return null; // 스크롤러 초기화를 기다림

      DoRefreshInventoryView();
    }

    /// <summary>
    /// The enum member's name serves as the localization key for the title.
    /// </summary>
    private void DoRefreshInventoryView() {
      equipmentInventoryHolder.TitleText.text
        = MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(Enum.GetName(typeof(InventoryTabType), selectedType));
      
      // 1. 필터링
      var targetEquipID = selectedType.ToEquipmentTypeTarget();
      
      // Keeps only pieces whose target matches the tab and which aren't equipped in any slot; a
      // null result from the library gives an empty list.
      List<DataObject> allObjects = equipmentInventory.GetAllRuntimeDataObjectsByType(typeof(EquipmentData), false);
      List<EquipmentData> equipments = new(allObjects != null ? allObjects.Count : 0);
      if (allObjects != null) {
        for (var bi = 0; bi < allObjects.Count; bi++) {
          if (allObjects[bi] is EquipmentData e && e.targetEquipID == targetEquipID && e.currentEquipped == EquipmentTypeTarget.None) {
            equipments.Add(e);
          }
        }
      }

      equipments = SortInventoryView(equipments);

      // 2. 재사용 리스트 비우기 (메모리 할당 방지, 힙 파편화 감소, GC 스파이크 방지)
      displayList.Clear();

      // 3. 장착된 장비 추가
      if (equippedEquipmentInfoDrawer.Data != null) {
        // The entry comes from the drawer's Data, not from equippedData; if that isn't
        // EquipmentData, the 'as' yields null, which still takes index 0.
        displayList.Add(equippedEquipmentInfoDrawer.Data as EquipmentData);
      }

      // 4. 장비가 없을 경우 nullItem 대신 null 사용
      // 5. AddRange로 성능 최적화
      displayList.AddRange(equipments);

      // Example: 1 equipped entry plus 12 inventory pieces gives 13, so 17 nulls are appended to
      // reach 30; 30 or more gets no padding.
      var originCount = displayList.Count;
      if (originCount < DEFAULT_RENDER_COUNT) {
        for (int i = originCount; i < DEFAULT_RENDER_COUNT; i++) {
          displayList.Add(null);
        }
      }

      // Every cell takes the slot prefab's height.
      float cellSize = scrollController.SlotPrefab.RectTransform.rect.height;

      var slotDataSource = new List<EnhancedScrollerSlotData>(displayList.Count);

      // Null cells are never selected. A piece is selected when its guid matches selectedData or
      // else equippedData; failing both, the cell at index 0 is selected. IsSelected can therefore
      // be true for index 0 and for a matching piece at once.
      for (int i = 0; i < displayList.Count; i++) {
        EquipmentData equipment = displayList[i];
        var isSelected = false;

        if (equipment == null) {
          isSelected = false;
        }
        else {
          // 선택된 장비인지 체크
          if (selectedData != null) {
            isSelected = equipment?.guid == selectedData?.guid;
          }

          if (!isSelected && equippedData != null) {
            isSelected = equipment?.guid == equippedData?.guid;
          }

          if (!isSelected && i == 0) {
            isSelected = true;
          }
        }

        // Inventory entries were filtered to currentEquipped None, so only the index-0 entry, or
        // any entry when the tab target is None, can be highlighted.
        var slotData = new EnhancedScrollerSlotData(equipment) {
          DataIndex = i,          
          CellSize = cellSize,
          IsHighlighted = equipment != null && equipment.currentEquipped == targetEquipID,
          IsSelected = isSelected,
        };
        slotDataSource.Add(slotData);
      }

      scrollController.SetData(slotDataSource, false);
    }

    #endregion

    /// <summary>
    /// Sorts in place and returns the same list. Nulls go last, then higher rarity values, then
    /// higher levels. Example: (rarity 2, level 3), (2, 5), (1, 9) becomes (2, 5), (2, 3), (1, 9).
    /// List.Sort is unstable, so pieces that tie on both keys may swap.
    /// </summary>
    public List<EquipmentData> SortInventoryView(List<EquipmentData> equipments) {
      switch (inventorySortType) {
        default:
          equipments.Sort((a, b) => {
            if (a == null && b == null) return 0;
            if (a == null) return 1;  // null은 뒤로
            if (b == null) return -1; // null은 뒤로

            if (a.rarity != b.rarity)
              return b.rarity.CompareTo(a.rarity);

            // 레벨 내림차순
            return b.level.CompareTo(a.level);
          });
          break;
      }

      return equipments;
    }


    #region UI Button Action Events

    /// <summary>
    /// In artifact mode, back returns to equipment change mode, which refreshes the grid. In change
    /// mode it clears the selection and publishes null for the current tab. Any other state does
    /// nothing.
    /// </summary>
    public void OnBackButtonClicked() {
      // 아티팩트 부착 모드?
      if (currentState == EquipInventoryState.ArtifactEquipMode) {
        ChangeMode(EquipInventoryState.EquipmentChangeMode);
      }
      else if (currentState == EquipInventoryState.EquipmentChangeMode) {
        selectedData = null;
        EquipmentChanged?.Invoke(selectedType, selectedData);
      }
    }

    /// <summary>
    /// Publishes a null piece even when nothing was selected.
    /// </summary>
    public void OnDetachButtonClicked() {
      if (selectedData != null) selectedData.Detach();
      selectedData = null;
      EquipmentChanged?.Invoke(selectedType, selectedData);
    }

    /// <summary>
    /// Takes the piece from the drawer rather than from selectedData and retargets selectedType to
    /// that piece's slot; with no piece the target is Undefined.
    /// </summary>
    public void OnEquipButtonClicked() {
      selectedData = selectedEquipmentInfoDrawer.Data as EquipmentData;
      // The object cast makes a plain reference null test, skipping any == overload the type may
      // define.
      var selectedTarget = (object)selectedData != null ? selectedData.targetEquipID : EquipmentTypeTarget.Undefined;
      selectedType = selectedTarget.ToInventoryTabType();

      if (selectedData != null)
        selectedData.Equip();
      
      // update achievement (장비 모두 획득한 상태?)
      if (equipAllEquipment != null) {
        // Only evaluated while the achievement's score is below its maximum.
        if (equipAllEquipment.runtimeClone is AchievementData needToUnlock && needToUnlock.CurrentScore < needToUnlock.MaxScore) {
          // Ring2 is folded into Ring, so two rings count as one slot type. Both sides are folded
          // the same way, and the achievement unlocks when every slot type has
          // something equipped.
          var equippedTypes = equipmentInventory.GetAllRuntimeDataObjectsByType(typeof(EquipmentData)).Cast<EquipmentData>().Where(e => e.currentEquipped != EquipmentTypeTarget.None)
                                                .Select(e => e.currentEquipped == EquipmentTypeTarget.Ring2 ? EquipmentTypeTarget.Ring : e.currentEquipped)
                                                .Distinct().Count();
          // Required slot types are every enum member except None and Undefined, with Ring2 merged
          // into Ring. Example: five other members, including Ring and Ring2, give four required
          // types.
          var allEquipment = Enum.GetValues(typeof(EquipmentTypeTarget)).Cast<EquipmentTypeTarget>()
                                 .Select(t => t == EquipmentTypeTarget.Ring2 ? EquipmentTypeTarget.Ring : t)
                                 .Distinct()
                                 .Count(t => t != EquipmentTypeTarget.None && t != EquipmentTypeTarget.Undefined);
          if (equippedTypes >= allEquipment) {
            needToUnlock.SetUnlocked();
          }
        }
      }
      
      // Uses the same slot-coverage test as above. It also needs every equipped piece to be
      // Legendary and at max level.
      if (_allLegendaryMaxLevelAchievement != null) {
        var needToUnlock = _allLegendaryMaxLevelAchievement.runtimeClone as AchievementData;
        if (needToUnlock != null && needToUnlock.CurrentScore < needToUnlock.MaxScore) {
          var currentEquippeds = equipmentInventory.GetAllRuntimeDataObjectsByType(typeof(EquipmentData)).Cast<EquipmentData>().Where(e => e.currentEquipped != EquipmentTypeTarget.None).ToList();
          var equippedTypes = currentEquippeds.Select(e => e.currentEquipped == EquipmentTypeTarget.Ring2 ? EquipmentTypeTarget.Ring : e.currentEquipped)
                                              .Distinct().Count();
          var allEquipment = Enum.GetValues(typeof(EquipmentTypeTarget)).Cast<EquipmentTypeTarget>()
                                 .Select(t => t == EquipmentTypeTarget.Ring2 ? EquipmentTypeTarget.Ring : t)
                                 .Distinct()
                                 .Count(t => t != EquipmentTypeTarget.None && t != EquipmentTypeTarget.Undefined);
          D.Log($"{currentEquippeds.All(item => item.rarity == RarityType.Legendary && item.IsMaxLevel())}");
          if (equippedTypes >= allEquipment) {
            if (currentEquippeds.All(item => item.rarity == RarityType.Legendary && item.IsMaxLevel()))
              needToUnlock.SetUnlocked();
          }
        }
      }

      // Published after Equip and the achievement checks, so listeners see the new slot state.
      EquipmentChanged?.Invoke(selectedType, selectedData);
    }


    #region Artifact

    /// <summary>
    /// Sends the selected piece and the drawer's chosen artifact slot to the static AritfactChanged
    /// event; the attach itself happens in its listeners.
    /// </summary>
    public void OnArtifactEquipButtonClicked() {
      EquipmentInfoHUD.AritfactChanged?.Invoke(selectedData, selectedEquipmentInfoDrawer.SelectedArtifactSlotIndex);
    }

    /// <summary>
    /// Redraws so the drawer shows the emptied slot, then recomputes the buttons for whatever the
    /// event system currently has selected.
    /// </summary>
    public void OnArtifactDetachButtonClicked() {
      selectedEquipmentInfoDrawer.DetachArtifact();
      selectedEquipmentInfoDrawer.Draw(selectedData, RarityType.None);
      HandleArtifactEquipMode(MMPersistentSingleton<EventSystemSelecterManager>.Instance.CurrentSelected);
    }


    [SerializeField] private GameObject backButtonContainer;
    [SerializeField] private GameObject equipButtonContainer;
    [SerializeField] private GameObject detachButtonContainer;
    [SerializeField] private GameObject artifactEquipModeButtonContainer;
    [SerializeField] private GameObject artifactEquipButtonContainer;
    [SerializeField] private GameObject artifactDetachButtonContainer;

    [SerializeField] private GameObject sortButtonContainer;
    [SerializeField] private LocalizeStringEvent artifactDetachPriceTextEvent;
    [SerializeField] private TMP_Text artifactDetachPriceText;

    /// <summary>
    /// ChangeMode for this state makes the selected drawer interactable and moves its highlight to
    /// -1.
    /// </summary>
    public void OnArtifactEquipModeButtonClicked() {
      ChangeMode(EquipInventoryState.ArtifactEquipMode);
      if (selectedData != null) {
        selectedEquipmentInfoDrawer.MoveHighlightToSlotIndex(-1);
      }
    }

    #endregion


    /// <summary>
    /// Advances to the next entry, wrapping at the end: with 3 entries, index 2 goes to 0. A sort
    /// type missing from the list has IndexOf -1, so it goes to entry 0.
    /// </summary>
    public void OnSortButtonClicked() {
      // 인벤 정렬
      var nextSortIndex = (sortTypeList.IndexOf(inventorySortType) + 1) % sortTypeList.Count;
      inventorySortType = sortTypeList[nextSortIndex];
      RefreshInventoryView();
    }

    #endregion

    /// <summary>
    /// All five action containers are hidden first, so each path turns on only what applies; a
    /// selection without ArtifactStatInfoHUD leaves them all hidden.
    /// </summary>
    private void HandleArtifactEquipMode(GameObject selectedObject) {
      artifactEquipModeButtonContainer.SetActive(false);
      equipButtonContainer.SetActive(false);
      detachButtonContainer.SetActive(false);
      artifactEquipButtonContainer.SetActive(false);
      artifactDetachButtonContainer.SetActive(false);

      var infoHud = selectedObject?.GetComponent<ArtifactStatInfoHUD>();
      if (infoHud == null) {
        selectedEquipmentInfoDrawer.MoveHighlightToSlotIndex(-1);
        return;
      }
      
      // 빈 슬롯이면
      if (infoHud.Data == null) {
        D.Log("빈 슬롯");
        artifactEquipButtonContainer.SetActive(true);
        artifactDetachButtonContainer.SetActive(false);
      }
      else // 아니면
      {
        D.Log("빈 슬롯 아님");
        artifactEquipButtonContainer.SetActive(false);
        artifactDetachButtonContainer.SetActive(true);

        var data = infoHud.Data;
        // The second tuple item is the displayed price. The color depends only on CanDetach, and
        // the price shows either way.
        var cost = data.GetDetachCost();
        if (data.CanDetach()) {
          artifactDetachPriceText.color = artifactDetachPriceColor;
        }
        else {
          artifactDetachPriceText.color = artifactCannotDetachPriceColor;
        }
        
        int price = cost.Item2;
        // Writes the price into the string's "0" variable. If that variable isn't an IntVariable,
        // the cast gives null, the exception is swallowed and the old value stays.
        if (artifactDetachPriceTextEvent.StringReference.TryGetValue("0", out IVariable result)) {
          try {
            (result as IntVariable).Value = price;
          }
          catch { }
        }
      }
    }

    [SerializeField] private Color artifactDetachPriceColor = Color.white;
    [SerializeField] private Color artifactCannotDetachPriceColor = Color.red;

    /// <summary>
    /// Shows equip for an unequipped piece and detach for an equipped one. The artifact mode button
    /// appears only when slotCount is above 0. Viewing a piece clears its new-item icon. Any other
    /// selection clears the selected drawer and hides the buttons.
    /// </summary>
    private void HandleEquipmentChangeMode(GameObject selectedObject) {
      artifactEquipModeButtonContainer.SetActive(false);
      equipButtonContainer.SetActive(false);
      detachButtonContainer.SetActive(false);
      artifactEquipButtonContainer.SetActive(false);
      artifactDetachButtonContainer.SetActive(false);
      var infoHud = selectedObject?.GetComponent<EquipmentInfo>();
      if (infoHud != null && infoHud.Data != null) {
        if (infoHud.Data is EquipmentData data) {
          SetSelected(data, 0);
          MMSingleton<NewItemStateManager>.Instance.RemoveNewItemIcon(data);

          if (artifactEquipModeButtonContainer) {
            artifactEquipModeButtonContainer.SetActive(data != null && data.slotCount > 0);
          }

          if (!data.IsEquipped()) {
            equipButtonContainer.SetActive(true);
            detachButtonContainer.SetActive(false);
          }
          else {
            equipButtonContainer.SetActive(false);
            detachButtonContainer.SetActive(true);
          }
          return;
        }
      }

      SetSelected(null, 0);
      equipButtonContainer.SetActive(false);
      detachButtonContainer.SetActive(false);
    }

    #region Event

    /// <summary>
    /// Static, so it is shared by every instance; it carries the tab and the piece, null after
    /// detach or back.
    /// </summary>
    public static Action<InventoryTabType, EquipmentData> EquipmentChanged;

    /// <summary>
    /// Every state except ArtifactEquipMode takes the equipment change branch, which locks both
    /// drawers and refreshes the grid. Artifact mode unlocks only the selected drawer so its
    /// artifact slots can take selection.
    /// </summary>
    public void ChangeMode(EquipInventoryState state) {
      currentState = state;
      switch (state) {
        default:
        case EquipInventoryState.EquipmentChangeMode:
          equippedEquipmentInfoDrawer.SetInteractable(false);
          selectedEquipmentInfoDrawer.SetInteractable(false);
          RefreshInventoryView();
          break;
        case EquipInventoryState.ArtifactEquipMode:
          equippedEquipmentInfoDrawer.SetInteractable(false);
          selectedEquipmentInfoDrawer.SetInteractable(true);
          selectedEquipmentInfoDrawer.MoveHighlightToSlotIndex(-1);
          break;
      }
    }

    /// <summary>
    /// Unknown states fall through to equipment change handling.
    /// </summary>
    private void OnEventSystemSelectEvent(GameObject selectedObject) {
      switch (currentState) {
        default:
        case EquipInventoryState.EquipmentChangeMode:
          HandleEquipmentChangeMode(selectedObject);
          break;
        case EquipInventoryState.ArtifactEquipMode:
          HandleArtifactEquipMode(selectedObject);
          break;
      }
    }

    #endregion
  }
}
