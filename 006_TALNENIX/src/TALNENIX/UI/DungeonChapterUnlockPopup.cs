/*
 * Chapter unlock notice. SetUp writes the dungeon tree's title and icon into whichever of the two
 * widgets are assigned. Open shows the popup for two seconds, fades it out over two more and then
 * closes it.
 */
using TALNENIX.Model;
using DG.Tweening;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    /// <summary>
    /// 챕터 해금 시 띄워지는 팝업.
    /// </summary>
    public class DungeonChapterUnlockPopup : BasePopup
    {
        public Text chapterText;
        public Image chapterImage;
        /// <summary>
        /// 챕터 정보를 설정.
        /// </summary>
        public virtual void SetUp(DungeonTree dungeonTree)
        {
            if (chapterText)
            {
                chapterText.text = dungeonTree.title;
            }
            if (chapterImage)
            { 
                // The icon comes from the object that GetInitialDataObject returns, cast to
                // DungeonTree, not from the passed tree itself.
                chapterImage.sprite = (dungeonTree.GetInitialDataObject() as DungeonTree).icon;
            }

        }

        public override void Open()
        {
            base.Open();
            CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup)
            {
                canvasGroup.alpha = 1f;
                Sequence seq = DOTween.Sequence();
                seq.AppendInterval(2f);
                seq.Append(canvasGroup.DOFade(0, 2f).SetEase(Ease.InOutQuad).OnComplete(() => { Close(); }));
                // Running on unscaled time keeps the hold and fade going even when the time scale
                // is zero.
                seq.SetUpdate(true);
                seq.Play();
            }
        }
    }
}
