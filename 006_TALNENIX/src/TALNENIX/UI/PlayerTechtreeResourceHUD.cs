/*
 * Shows the player's amount of one resource as a number with thousands separators. RuntimeData
 * finds the runtime copy of the referenced asset in the save library by its initial GUID and
 * creates the copy if it is absent. Ready subscribes to that copy's value changes so
 * OnValueChanged can repaint the text, and OnDestroy unsubscribes from the copy it looks up again
 * the same way.
 */
using TALNENIX.Manager;
using Welnoria;
using Welnoria.Techtree;
using MoreMountains.Tools;
using MyBox;
using TMPro;
using UnityEngine;

namespace TALNENIX.UI {
    public class PlayerTechtreeResourceHUD : MonoBehaviour 
    {
        public TechtreeResources playerTechtreeResource;                      // Reference to original Welnoria asset
        public TMP_Text diamondText;
        
        /// <summary>
        /// Recomputed on every read: each access queries the library, may clone and calls
        /// SetInitData again, so reading it several times in one method repeats that work.
        /// </summary>
        protected TechtreeResources RuntimeData {
            get
            {
                if (playerTechtreeResource == null)
                    return null;
                
                var talnenixDataLibrary = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
                if (talnenixDataLibrary == null)
                    return null;
                
                // Get the original DataObject from reference
                DataObject dataObject = playerTechtreeResource.GetInitialDataObject();
                
                // Get the runtime DataObject from the library
                var runtimeCounter = talnenixDataLibrary.GetRuntimeDataObjectByInitialGuid(dataObject.initialGuid) as TechtreeResources;
                // If it does not exist, clone created
                if (runtimeCounter == null) {
                    // The clone is created only when the lookup finds nothing; later reads look it
                    // up again by the same initial GUID.
                    runtimeCounter = talnenixDataLibrary.CloneDataObjectToRuntime(dataObject, null) as TechtreeResources;
                }
                runtimeCounter.SetInitData(dataObject);
                
                return runtimeCounter;
            }
        }

        protected virtual void Start()
        {
            Ready();
        }

        protected virtual void OnDestroy()
        {
            if (RuntimeData != null) {
                RuntimeData.OnValueChanged -= OnValueChanged;
            }
        }

        protected virtual void Ready()
        {
            if (RuntimeData != null) {
                // RuntimeData is read separately for subscribing and for the value, and each read
                // repeats the lookup.
                RuntimeData.OnValueChanged += OnValueChanged;
            }
            
            if (diamondText != null) {
                int value = 0;
            
                if (RuntimeData != null)
                {
                    value += RuntimeData.value;
                }

                // "N0" adds group separators and no decimals; for example, 12345 becomes "12,345"
                // in an English culture.
                diamondText.text = value.ToString("N0");
            }
        }
        
        protected virtual void OnValueChanged(int newValue)
        {
            if (diamondText != null) {
                int value = 0;
            
                if (RuntimeData != null)
                {
                    // Shows the event's new value directly instead of reading RuntimeData.value;
                    // RuntimeData only decides whether 0 is shown instead.
                    value += newValue;
                }

                diamondText.text = value.ToString("N0");
            }
        }
    }
}
