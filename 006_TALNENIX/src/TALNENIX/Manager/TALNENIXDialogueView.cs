using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Root of a dialogue prefab: DialogueManager initializes it once the prefab is placed under
    /// the dialogue attachment, before the runner gets its views.
    /// </summary>
    public class TALNENIXDialogueView : MonoBehaviour
    {
        /// <summary>
        /// Fills the attachment and draws above the UI already there.
        /// </summary>
        public void Initialize()
        {
            if (transform is RectTransform rectTransform)
            {
                rectTransform.anchorMin = Vector2.zero;
                rectTransform.anchorMax = Vector2.one;
                rectTransform.offsetMin = Vector2.zero;
                rectTransform.offsetMax = Vector2.zero;
            }
            transform.SetAsLastSibling();
        }
    }
}
