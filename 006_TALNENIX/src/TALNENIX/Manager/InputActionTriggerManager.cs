/*
 * Keeps an ordered registry of InputActionTrigger components that persists across scenes. Triggers
 * are added or removed by pushing them into the Add and Remove R3 subjects. Handlers subscribed in
 * Awake change the list and raise OnAdd or OnRemove. List order is registration order. The
 * priority queries treat later entries as higher priority, and they skip inactive triggers and
 * triggers on the asker's GameObject.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.UI;
using R3;
using R3.Triggers;
using UnityEngine;

using MoreMountains.Tools;

namespace TALNENIX.Manager
{
    public class InputActionTriggerManager : MMPersistentSingleton<InputActionTriggerManager>
    {
        [SerializeField]
        private List<InputActionTrigger> list = new List<InputActionTrigger>();

        private readonly Subject<InputActionTrigger> _addSubject = new Subject<InputActionTrigger>();

        private readonly Subject<InputActionTrigger> _removeSubject = new Subject<InputActionTrigger>();
        
        public System.Action<InputActionTrigger> OnAdd;
        public System.Action<InputActionTrigger> OnRemove;

        /// <summary>
        /// Values pushed before Awake has subscribed have no observer and are not recorded.
        /// </summary>
        public Subject<InputActionTrigger> Add => _addSubject;
        public Subject<InputActionTrigger> Remove => _removeSubject;
        
        public int Count => list.Count;
        
        protected override void Awake()
        {
            base.Awake();
            // The Contains check makes a repeated add a no-op, so each trigger keeps the position
            // of its first registration. AddTo(this) ends both subscriptions when this component
            // is destroyed.
            _addSubject
                .Subscribe(trigger =>
                {
                    if (!list.Contains(trigger))
                    {
                        list.Add(trigger);
                        OnAdd?.Invoke(trigger);
                    }
                }).AddTo(this);

            // OnRemove fires only when the trigger was actually in the list.
            _removeSubject
                .Subscribe(trigger =>
                {
                    if (list.Contains(trigger))
                    {
                        list.Remove(trigger);
                        OnRemove?.Invoke(trigger);
                    }
                }).AddTo(this);
        }

        /// <summary>
        /// True when any other registered trigger is active in the hierarchy. The current trigger
        /// itself need not be registered.
        /// </summary>
        public bool HasOther(InputActionTrigger currentTrigger)
        {
            if (currentTrigger == null || currentTrigger.gameObject.activeInHierarchy == false) return false;
            return list.Where(x => x != currentTrigger && x.gameObject.activeInHierarchy).Any();
        }

        /// <summary>
        /// Scans only entries after the current one. For example, with list [A, B, C] and current
        /// B, only C decides the result. An unregistered or inactive current trigger returns false.
        /// </summary>
        public bool HasHigherPriority(InputActionTrigger currentTrigger)
        {
            if (currentTrigger == null || currentTrigger.gameObject.activeInHierarchy == false) return false;
            
            // 현재 트리거의 인덱스를 찾기
            int currentIndex = list.IndexOf(currentTrigger);
            if (currentIndex == -1) return false;
            
            // 현재 트리거보다 나중에 나온 트리거가 있으면(우선순위가 높으면) true 반환
            for (int i = currentIndex + 1; i < list.Count; i++)
            {
                var trigger = list[i];
                if (trigger != null && trigger.gameObject.activeInHierarchy && trigger.gameObject != currentTrigger.gameObject)
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Same scan as HasHigherPriority, but a later trigger counts only if it references the
        /// same InputAction action as the current one.
        /// </summary>
        public bool HasHigherPriorityWithSameInput(InputActionTrigger currentTrigger)
        {
            if (currentTrigger == null || currentTrigger.gameObject.activeInHierarchy == false) return false;
            
            // 현재 트리거의 인덱스를 찾기
            int currentIndex = list.IndexOf(currentTrigger);
            if (currentIndex == -1) return false;
            
            // 현재 트리거보다 나중에 나온 트리거 중 같은 InputSystemActionMap의 트리거가 있으면 true 반환
            for (int i = currentIndex + 1; i < list.Count; i++)
            {
                var trigger = list[i];
                if (trigger != null && trigger.gameObject.activeInHierarchy && 
                    trigger.InputAction.action == currentTrigger.InputAction.action && 
                    trigger.gameObject != currentTrigger.gameObject)
                {
                    return true;
                }
            }
            
            return false;
        }
    }
}
