/*
 * Fills a reward slot's icon and its optional "x" count label, and shows or hides the whole slot
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class RewardSlot : MonoBehaviour
    {
        public Image RewardIcon;
        public Text RewardAmountText;
        public bool UseSpriteSize;

        public void SetUp(Sprite rewardIcon, int amount)
        {
            RewardIcon.sprite = rewardIcon;
            if (UseSpriteSize)
            {
                // Sizes the icon to the backing texture's pixel width and height, so rewardIcon
                // must not be null on this path.
                RewardIcon.rectTransform.sizeDelta = new Vector2(RewardIcon.sprite.texture.width, RewardIcon.sprite.texture.height);
            }

            // An amount of 3 shows "x3"; zero or a negative amount hides the label instead.
            if (amount > 0)
            {
                RewardAmountText.enabled = true;
                RewardAmountText.text = string.Format("x{0}", amount);
            }
            else
            {
                RewardAmountText.enabled = false;
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
