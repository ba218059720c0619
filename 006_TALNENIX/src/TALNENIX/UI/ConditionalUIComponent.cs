/*
 * Shows or hides a CanvasGroup according to a UIOnOffVariable, waiting for the DataLibrary to
 * initialize before the first check. Awake either refreshes at once or defers to
 * OnDataInitialized; OnEnable refreshes again and listens to the static change event, which
 * OnDisable stops listening to. Hiding keeps the GameObject active and only zeroes alpha and turns
 * off interaction and raycasts, so hidden UI lets clicks pass through.
 */
using UnityEngine;

namespace TALNENIX.UI {
    public class ConditionalUIComponent : MonoBehaviour {
        public Welnoria.DataLibrary dataLibrary;
        public TALNENIX.Model.UIOnOffVariable onOffVariable;

        public CanvasGroup targetUI;

        /// <summary>
        /// Inverts the rule: with isReverse set, the UI shows when IsEnable is false and hides when
        /// it is true.
        /// </summary>
        public bool isReverse = false;

        protected virtual void Awake() {
            if (!dataLibrary.IsInitialized) {
                dataLibrary.OnDataInitialized += UpdateUIComponent;
            }
            else {
                UpdateUIComponent();
            }
        }

        protected virtual void UpdateUIComponent() {
            if (isReverse) {
                if (!onOffVariable.IsEnable) {
                    TurnOnUI();
                }
                else {
                    TurnOffUI();
                }
            }
            else {
                if (onOffVariable.IsEnable) {
                    TurnOnUI();
                }
                else {
                    TurnOffUI();
                }
            }
        }

        protected virtual void TurnOnUI() {
            if (targetUI) {
                targetUI.alpha = 1;
                targetUI.interactable = true;
                targetUI.blocksRaycasts = true;
            }
        }

        protected virtual void TurnOffUI() {
            if (targetUI) {
                targetUI.alpha = 0;
                targetUI.interactable = false;
                targetUI.blocksRaycasts = false;
            }
        }

        protected virtual void OnUIOnOffEvent(TALNENIX.Model.UIOnOffVariable var) {
            // The event carries the variable's runtime clone, so it is matched against
            // onOffVariable.runtimeClone; changes to other variables are ignored.
            if (var == onOffVariable.runtimeClone) {
                UpdateUIComponent();
            }
        }

        protected virtual void OnEnable() {
            if (dataLibrary.IsInitialized) {
                UpdateUIComponent();
            }
            TALNENIX.Model.UIOnOffVariableChangeEvent.Register(OnUIOnOffEvent);
        }

        protected virtual void OnDisable() {
            TALNENIX.Model.UIOnOffVariableChangeEvent.Unregister(OnUIOnOffEvent);
        }

     
    }

}
