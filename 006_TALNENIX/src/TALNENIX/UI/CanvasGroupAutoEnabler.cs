/*
 * Makes a CanvasGroup interactable only while CanvasGroupAutoEnablerManager reports no
 * higher-priority enabler. On enable it pushes itself into the manager's Add stream and listens to
 * the static OnAdd and OnRemove notifications; on disable it pushes into Remove and stops
 * listening.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class CanvasGroupAutoEnabler : MonoBehaviour
    {
        [SerializeField] private CanvasGroup _canvasGroup;

        private void Awake()
        {
            if (_canvasGroup == null)
            {
                _canvasGroup = gameObject.MMGetOrAddComponent<CanvasGroup>();
            }
        }

        private void OnEnable()
        {
            MMPersistentSingleton<Manager.CanvasGroupAutoEnablerManager>.Instance.Add.OnNext(this);
            Manager.CanvasGroupAutoEnablerManager.OnAdd += OnAdd;
            Manager.CanvasGroupAutoEnablerManager.OnRemove += OnRemove;
            // Sets the starting state: interactable unless a higher-priority enabler is already
            // present.
            OnRemove();
        }

        private void OnDisable()
        {
            MMPersistentSingleton<Manager.CanvasGroupAutoEnablerManager>.Instance.Remove.OnNext(this);
            Manager.CanvasGroupAutoEnablerManager.OnAdd -= OnAdd;
            Manager.CanvasGroupAutoEnablerManager.OnRemove -= OnRemove;
        }
        
        /// <summary>
        /// Additions can only turn interaction off, and removals can only turn it back on.
        /// </summary>
        private void OnAdd()
        {
            if (MMPersistentSingleton<Manager.CanvasGroupAutoEnablerManager>.Instance.HasHigherPriorityEnabler(this))
            {
                _canvasGroup.interactable = false;
            }
        }
        
        private void OnRemove()
        {
            if (!MMPersistentSingleton<Manager.CanvasGroupAutoEnablerManager>.Instance.HasHigherPriorityEnabler(this))
            {
                _canvasGroup.interactable = true;
            }
        }
    }
}
