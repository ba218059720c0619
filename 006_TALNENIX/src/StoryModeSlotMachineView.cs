/*
 * A scroller cell that shows one slot symbol by swapping the sprite on its image.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class StoryModeSlotMachineView : EnhancedScrollerCellView
{
    public Image symbolImage;

    public void SetData(Sprite sprite)
    {
        symbolImage.sprite = sprite;
    }
}
