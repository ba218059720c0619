/*
 * Every frame, unless disabled, pushes the target resource's runtime value, keyed by its initial
 * GUID, into the attached counter's display.
 */
using Welnoria.Techtree;
using UnityEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(TechtreeResourceCounter))]
    public class TechtreeResourceCounterController : MonoBehaviour
    {
        public TechtreeResourceCounter counter;

        /// <summary>
        /// Clearing this skips the per-frame refresh, so the counter keeps whatever it last showed.
        /// </summary>
        public bool isEnable = true;
        private void Update()
        {
            if (!isEnable)
                return;
            var techtreeResources = counter.targetResource.runtimeClone as TechtreeResources;
            counter.Show(counter.targetResource.initialGuid, techtreeResources.value);
        }
    }
}
