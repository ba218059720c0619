using TMPro;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// Frame around an inventory grid; the pages write the category name into its title.
    /// </summary>
    public class EquipmentCategoryHolder : MonoBehaviour
    {
        [SerializeField] private TMP_Text titleText;

        public TMP_Text TitleText => titleText;
    }
}
