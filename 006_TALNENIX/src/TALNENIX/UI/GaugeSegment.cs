using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class GaugeSegment : MonoBehaviour
    {
        [SerializeField] private GameObject availableObject = null;
        [SerializeField] private GameObject insufficientObject = null;
        [SerializeField] private GameObject unavailableObject = null;

        public enum State
        {
            Available,
            Insufficient,
            Unavailable,
        }
        /// <summary>
        /// Exactly one of the three objects is active for any state; all three references must be
        /// assigned.
        /// </summary>
        public void SetState(State state)
        {
            availableObject.SetActive(state == State.Available);
            insufficientObject.SetActive(state == State.Insufficient);
            unavailableObject.SetActive(state == State.Unavailable);
        }
    }
}
