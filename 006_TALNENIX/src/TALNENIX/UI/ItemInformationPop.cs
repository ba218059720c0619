/*
 * Holds an item information box: Draw sets the title and description text, and SetVisible shows or
 * hides the background and both texts together, skipping any unassigned widget.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class ItemInformationPop : MonoBehaviour
    {
        public Image background;
        public Text itemTitle;
        public Text itemDesc;

        public void Draw(string title, string desc)
        {
            if(itemTitle) itemTitle.text = title;
            if (itemDesc) itemDesc.text = desc;
        }

        public void SetVisible(bool visible)
        {
            if (background) background.enabled = visible;
            if (itemTitle) itemTitle.enabled = visible;
            if (itemDesc) itemDesc.enabled = visible;
        }
    }
}
