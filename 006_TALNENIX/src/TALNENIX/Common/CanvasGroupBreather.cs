/*
 * Fades the attached CanvasGroup's alpha from minAlpha up to maxAlpha with a DOTween tween,
 * starting each time the object is enabled and killed when it is disabled. With loop on, the tween
 * repeats forever in yoyo fashion, so the alpha rises and falls continuously.
 */
using DG.Tweening;
using UnityEngine;

namespace TALNENIX.Common
{
    [RequireComponent(typeof(CanvasGroup))]
    public class CanvasGroupBreather : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private float duration = 1f;
        [SerializeField] private Ease ease = Ease.InOutSine;
        [SerializeField] private float maxAlpha = 1f;
        [SerializeField] private float minAlpha;
        [SerializeField] private bool loop = true;

        private void OnEnable()
        {
            // A reference set in the inspector is kept; otherwise the required CanvasGroup on this
            // object is used.
            if (canvasGroup == null)
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }
            Breathe();
        }

        private void OnDisable()
        {
            if (canvasGroup != null)
            {
                // Killing the tween here stops a second tween from being stacked on the same group
                // when OnEnable runs again.
                canvasGroup.DOKill();
            }
        }

        private void Breathe()
        {
            if (canvasGroup != null)
            {
                // From(minAlpha) snaps alpha to minAlpha at the start; with loop off the tween
                // runs once and alpha stays at maxAlpha.
                canvasGroup.DOFade(maxAlpha, duration)
                          .From(minAlpha)
                          .SetEase(ease)
                          .SetLoops(loop ? -1 : 1, LoopType.Yoyo);
            }
        }
    }
}
