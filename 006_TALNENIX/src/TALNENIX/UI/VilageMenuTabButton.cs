/*
 * Runs a group of menu tab buttons in which selecting one button switches on its toggle and
 * switches off the others. Each button subscribes in Awake to one static reactive value, then sets
 * its toggle by comparing that value with its own Type. Select runs OnSelectAction before the
 * value is updated, so the callback still sees the previous tab.
 */
using System;
using TALNENIX.Common;
using Dradaria;
using Dradaria.Common;
using R3;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;

namespace TALNENIX.UI
{
    public abstract class MenuTabButton<T> : MonoBehaviour, IPointerClickHandler where T : Enum
    {
        public abstract T Type { get; }

        [SerializeField] protected LocalizedString title;
        public LocalizedString Title => title;

        [SerializeField] protected OnOffToggle toggle;
        public OnOffToggle Toggle => toggle;

        public Action<MenuTabButton<T>> OnSelectAction;

        /// <summary>
        /// The static field is shared by every button of the same closed T, and each enum type gets
        /// its own field. It starts at the enum's zero value, and subscribing emits the current
        /// value at once.
        /// </summary>
        private static SerializableReactiveProperty<T> CurrentType = new();

        protected virtual void Awake()
        {
            CurrentType.Subscribe(UpdateToggle).AddTo(this);
        }

        void UpdateToggle(T type)
        {
            toggle.Toggle(type.Equals(Type));
        }

        public void Select()
        {
            D.Log($"OnSelect: {Type}");
            OnSelectAction?.Invoke(this);
            CurrentType.Value = Type;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Select();
        }
    }

    [System.Serializable]
    public class VilageMenuTabButton : MenuTabButton<VillageMenuTabType>
    {
        [SerializeField] protected VillageMenuTabHandler handler;
        public VillageMenuTabHandler Handler => handler;
        /// <summary>
        /// Type is read from handler, so handler must be assigned before Awake subscribes and
        /// UpdateToggle runs.
        /// </summary>
        public override VillageMenuTabType Type => handler.Type;
    }
}
