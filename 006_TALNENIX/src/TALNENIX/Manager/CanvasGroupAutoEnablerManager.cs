using System;
using UnityEngine;
using MoreMountains.Tools;
using System.Collections.Generic;
using R3;
using TALNENIX.UI;

namespace TALNENIX.Manager
{
    /// <summary>
    /// CanvasGroupAutoEnabler 인스턴스들을 관리하는 매니저 클래스
    /// Destination 인스턴스 변경: Add/Remove 채널 구독
    /// CanvasGroupAutoEnabler 활성화 상태: 다른 인스턴스와 우선순위 비교
    /// </summary>
    public class CanvasGroupAutoEnablerManager : MMPersistentSingleton<CanvasGroupAutoEnablerManager>
    {
        /// <summary>
        /// List order is priority order. Later entries outrank earlier ones, and order comes from
        /// the Add stream.
        /// </summary>
        [SerializeField] private List<CanvasGroupAutoEnabler> _enablers = new();
        
        private readonly Subject<CanvasGroupAutoEnabler> _addSubject = new();
        private readonly Subject<CanvasGroupAutoEnabler> _removeSubject = new();
        
        /// <summary>
        /// Static, so these survive the instance. They fire only when the list actually changes,
        /// not for duplicate adds or unknown removes.
        /// </summary>
        public static Action OnAdd;
        public static Action OnRemove;
        
        public Subject<CanvasGroupAutoEnabler> Add => _addSubject;
        public Subject<CanvasGroupAutoEnabler> Remove => _removeSubject;
        
        /// <summary>
        /// 현재 관리 중인 CanvasGroupAutoEnabler 인스턴스 개수
        /// </summary>
        public int Count => _enablers.Count;

        protected override void Awake()
        {
            base.Awake();
            
            // Subscriptions are made in Awake, so anything pushed to Add/Remove before Awake is
            // lost. AddTo(this) ends them when this object is destroyed.
            _addSubject.Subscribe(enabler => {
                if (!_enablers.Contains(enabler))
                {
                    _enablers.Add(enabler);
                    OnAdd?.Invoke();
                }
            }).AddTo(this);
            
            _removeSubject.Subscribe(enabler => {
                if (_enablers.Contains(enabler))
                {
                    _enablers.Remove(enabler);
                    OnRemove?.Invoke();
                }
            }).AddTo(this);
        }
        
        /// <summary>
        /// 지정된 Enabler보다 우선순위가 높은 다른 Enabler가 활성화되어 있는지 검사
        /// 리스트 순서상 뒤에(index > currentIndex) 있는 활성화된 Enabler가 있는지 확인
        /// </summary>
        /// <param name="currentEnabler">검사할 기준 Enabler</param>
        /// <returns>활성화된 우선순위 높은 Enabler 존재 여부</returns>
        public bool HasHigherPriorityEnabler(CanvasGroupAutoEnabler currentEnabler)
        {
            // An inactive or unregistered enabler never reports being outranked.
            if (currentEnabler == null || !currentEnabler.gameObject.activeInHierarchy)
                return false;
            
            int currentIndex = _enablers.IndexOf(currentEnabler);
            if (currentIndex == -1) return false;
            
            // 현재 인덱스보다 큰(나중에 등록된) Enabler 중 활성화된 것이 있는지 확인
            for (int i = currentIndex + 1; i < _enablers.Count; i++)
            {
                var otherEnabler = _enablers[i];
                // The GameObject check skips other enablers on the same object as the current one.
                if (otherEnabler != null && 
                    otherEnabler.gameObject.activeInHierarchy && 
                    otherEnabler.gameObject != currentEnabler.gameObject)
                {
                    return true;
                }
            }
            
            return false;
        }
    }
}
