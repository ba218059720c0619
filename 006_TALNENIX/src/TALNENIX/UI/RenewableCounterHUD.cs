/*
 * Each frame, once the data library is initialized, reads the remaining count from the counter's
 * runtime clone, pushes it to a reactive subject and writes the localized text for it. The clone
 * is looked up lazily and cached after the first successful cast.
 */
using TALNENIX.Model;
using Welnoria;
using Welnoria.Localization;
using R3;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI {
    public class RenewableCounterHUD : MonoBehaviour
    {
        public DataLibrary dataLibrary;
        public RenewableCounterVariable counter;
        public UILocalization counterLocalization;
        public Text counterText;
        /// <summary>
        /// Receives the remaining count on every frame it is read, even when the count is
        /// unchanged.
        /// </summary>
        private Subject<int> _remainCountSubject = new Subject<int>();

        private RenewableCounterVariable _runtimeCounter = null;
        
        private void Update() {
            if (!dataLibrary.IsInitialized)
                return;

            // The counter's runtime clone exists once the library is initialized.
            if (!_runtimeCounter)
                _runtimeCounter = counter.runtimeClone as RenewableCounterVariable;
            if (!_runtimeCounter)
                return;
            
            // Skipped until both the library is initialized and the clone is found.
            _remainCountSubject.OnNext(_runtimeCounter.RemainCount);
            if (counterText) {
                counterText.text = counterLocalization.GetLocalizedText(_runtimeCounter.RemainCount);
            }
        }
    }
}
