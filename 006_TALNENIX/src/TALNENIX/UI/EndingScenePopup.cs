/*
 * Ending-scene popup. When opened with a CanvasGroup present, it resets alpha to full, holds for
 * two seconds, fades out over two seconds on unscaled time and closes itself. Without a
 * CanvasGroup it stays open.
 */
using TALNENIX.Model;
using DG.Tweening;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    /// <summary>
    /// 엔딩 씬에서 띄워지는 팝업.
    /// </summary>
    public class EndingScenePopup : BasePopup
    {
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
                seq.SetUpdate(true);
                seq.Play();
            }
        }
    }
}
