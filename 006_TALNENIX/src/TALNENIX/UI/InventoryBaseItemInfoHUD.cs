using System;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    /// <summary>
    /// Detail panel of one inventory item. Draw with an item fills the card and shows the panel;
    /// Draw with null, or Hide, empties it. Subclasses add their own parts in the On* hooks.
    /// </summary>
    public abstract class InventoryBaseItemInfoHUD : MonoBehaviour
    {
        [SerializeField] protected InventoryBaseItemInfo info;
        [SerializeField] protected Transform statInfoRoot;
        [SerializeField] protected StatInfoHUD statInfoTemplate;
        [SerializeField] protected GameObject equippedTag;
        [SerializeField] protected GameObject normalBg;
        [SerializeField] protected GameObject emptyBg;

        protected IInventoryItemData _data;
        protected RarityType _rarity;

        private IDisposable _onSelectSubscription;

        public IInventoryItemData Data => _data;

        protected virtual void OnEnable()
        {
            _onSelectSubscription = MMPersistentSingleton<EventSystemSelecterManager>.Instance.Selected
                .Subscribe(x => OnEventSystemSelect(x))
                .AddTo(this);
        }

        protected virtual void OnDisable()
        {
            _onSelectSubscription?.Dispose();
        }

        /// <summary>
        /// Rarity None means the item's own rarity and level 0 its own level; the enhance page
        /// passes level + 1 to preview the next level.
        /// </summary>
        public void Draw(IInventoryItemData data, RarityType rarity = RarityType.None, int level = 0)
        {
            if (data == null)
            {
                Hide();
                return;
            }

            _data = data;
            _rarity = rarity == RarityType.None ? data.GetRarity() : rarity;
            if (level <= 0)
            {
                level = data.GetLevel();
            }

            OnShow();
            if (info != null)
            {
                info.SetUp(data, level, GetItemIcon(data));
            }
            OnDrawComplete(data, level);
        }

        public void Hide()
        {
            _data = null;
            _rarity = RarityType.None;
            OnHide();
        }

        /// <summary>
        /// Applies to every control inside the panel, such as the artifact slots.
        /// </summary>
        public void SetInteractable(bool interactable)
        {
            foreach (var selectable in GetComponentsInChildren<Selectable>(true))
            {
                selectable.interactable = interactable;
            }
        }

        /// <summary>
        /// Null lets the card use the item's own icon.
        /// </summary>
        protected virtual Sprite GetItemIcon(IInventoryItemData data)
        {
            return null;
        }

        protected virtual void OnDrawComplete(IInventoryItemData data, int level)
        {
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected virtual void OnEventSystemSelect(GameObject selectedObject)
        {
        }
    }
}
