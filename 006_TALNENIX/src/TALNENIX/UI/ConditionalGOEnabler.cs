/*
 * Activates or deactivates a list of GameObjects from the IsEnable state of a UIOnOffVariable,
 * inverted when isReverse is set. The state is applied once the DataLibrary is initialized, again
 * on each enable, and whenever a UIOnOffVariableChangeEvent for the matching variable arrives
 * while the component is enabled.
 */
using System;
using System.Collections.Generic;
using TALNENIX.Model;
using Welnoria;
using UnityEngine;

namespace TALNENIX.UI
{
    public class ConditionalGOEnabler : MonoBehaviour
    {
        public DataLibrary dataLibrary;
        public UIOnOffVariable onOffVariable;

        public List<GameObject> targetList = new List<GameObject>();

        public bool isReverse;
        
        protected virtual void Awake()
        {
            // If the data is not ready yet, the refresh is deferred to the library's
            // OnDataInitialized callback.
            if (!dataLibrary.IsInitialized)
            {
                dataLibrary.OnDataInitialized += UpdateUIComponent;
            }
            else
            {
                UpdateUIComponent();
            }
        }

        protected virtual void UpdateUIComponent()
        {
            // Reversed: targets turn on when the variable is off and turn off when it is on.
            if (isReverse)
            {
                if (!onOffVariable.IsEnable)
                {
                    TurnOnUI();
                }
                else
                {
                    TurnOffUI();
                }
                return;
            }

            if (onOffVariable.IsEnable)
            {
                TurnOnUI();
            }
            else
            {
                TurnOffUI();
            }
        }

        protected virtual void TurnOnUI()
        {
            foreach (var targetUI in targetList)
            {
                targetUI.SetActive(true);
            }
        }

        protected virtual void TurnOffUI()
        {
            foreach (var targetUI in targetList)
            {
                targetUI.SetActive(false);
            }
        }
        
        protected virtual void OnUIOnOffEvent(UIOnOffVariable var)
        {
            // Events carry the runtime clone, so the match is against onOffVariable.runtimeClone,
            // not the asset itself; events for other variables are ignored.
            if (var == onOffVariable.runtimeClone)
            {
                UpdateUIComponent();
            }
        }
        
        protected virtual void OnEnable()
        {
            // Check is Enable IF Object is Awakened Before Welnoria is Initialized
            if (dataLibrary.IsInitialized)
            {
                UpdateUIComponent();
            }

            UIOnOffVariableChangeEvent.Register(OnUIOnOffEvent);
        }

        protected virtual void OnDisable()
        {
            UIOnOffVariableChangeEvent.Unregister(OnUIOnOffEvent);
        }
    }
}
