/*
 * Turns a list of GameObjects on or off by device platform, coordinating with other enablers
 * through DevicePlatformTypeManager. On enable it announces itself on the manager's Add stream,
 * subscribes to the static OnAdd and OnRemove events and evaluates itself against the current
 * platform; each later OnAdd or OnRemove makes it re-evaluate, whichever enabler the event names.
 * OnDisable reverses the registration but leaves the targets in their last state.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using TALNENIX.Common;
using TALNENIX.Manager;
using System.Linq;

namespace TALNENIX.UI {
    public class DevicePlatformTypeEnabler : MonoBehaviour {
        /// <summary>
        /// An empty list matches every platform; otherwise the current platform must be listed for
        /// the targets to turn on.
        /// </summary>
        [Tooltip("DevicePlatformType ")]
        public List<DevicePlatformType> DevicePlatformTypes = new List<DevicePlatformType>();

        /// <summary>
        /// When set, the manager's higher-priority check is skipped, so only the platform list
        /// decides.
        /// </summary>
        [Tooltip("다른 Enabler 대해 무시할지 여부")]
        public bool IsIgnoreOtherEnabler = false;


        public List<GameObject> targetList = new List<GameObject>();

        void Awake()
        {
            if (targetList == null)
            {
                targetList = new List<GameObject>();
            }
        }

        private void OnEnable()
        {

            DevicePlatformTypeManager.Instance.Add.OnNext(this);
            
            // 새로운 enabler 추가시 이벤트 구독
            DevicePlatformTypeManager.OnAdd += OnInputDeviceEnablerAdded;
         
            // Enabler 제거시 이벤트 구독
            DevicePlatformTypeManager.OnRemove += OnInputDeviceEnablerRemoved;

            // 현재 DevicePlatformType을 가져와 초기화
            var deviceType = DevicePlatformTypeManager.Instance.DevicePlatformType;
            ProcessDeviceChange(deviceType);
        }
        private void OnDisable()
        {
            DevicePlatformTypeManager.Instance.Remove.OnNext(this);
            // 새로운 enabler 추가시 이벤트 구독 해제
            DevicePlatformTypeManager.OnAdd -= OnInputDeviceEnablerAdded;
            // Enabler 제거시 이벤트 구독 해제
            DevicePlatformTypeManager.OnRemove -= OnInputDeviceEnablerRemoved;
           
        }
        
        private void ProcessDeviceChange(DevicePlatformType deviceType) {
            
            
            // 현재 DevicePlatform 처리
            bool currentEnabled = DevicePlatformTypes.Count == 0 || DevicePlatformTypes.Contains(deviceType);

            // Example: with Mobile listed and the device on PC, the targets turn off; with an
            // empty list they turn on unless IsIgnoreOtherEnabler is false and the manager reports
            // a higher-priority enabler.
            if (!IsIgnoreOtherEnabler && DevicePlatformTypeManager.Instance.HasHigherPriorityEnabler(this)) {
                currentEnabled = false;
            }

            SetEnable(currentEnabled);
        }
        
        private void OnInputDeviceEnablerRemoved(DevicePlatformTypeEnabler enabler)
        {
            ProcessDeviceChange(DevicePlatformTypeManager.Instance.DevicePlatformType);
        }

        private void OnInputDeviceEnablerAdded(DevicePlatformTypeEnabler enabler)
        {
            ProcessDeviceChange(DevicePlatformTypeManager.Instance.DevicePlatformType);
        }

        
        private void SetEnable(bool isEnable)
        {
            foreach (var item in targetList)
            {
                // Null entries, such as destroyed objects, are skipped.
                if (item == null)
                {
                    continue;
                }
                item.SetActive(isEnable);
            }
        }
    }
}
