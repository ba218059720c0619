/*
 * Groups diamond pickups into one floating "+N" label. Each PickableResource pickup adds its
 * amount to a running total. The first pickup in a quiet period starts a timer of accumulateDelay
 * seconds, and pickups during that window only add to the total. When the timer ends, the total is
 * taken and reset, and a short rise-and-fade animation shows it. The next pickup then starts a new
 * window.
 */
using System.Collections;
using TALNENIX.World;
using Welnoria.Techtree;
using Dradaria;
using Dradaria.Extensions;
using TMPro;
using UnityEngine;

namespace TALNENIX.UI
{
    public class DiamondPropmt : MonoBehaviour
    {
        [Tooltip("전체 애니메이션 시간")]
        [SerializeField] private float animationDuration = 0.2f;
        [Tooltip("개수 텍스트를 포함하는 부모 오브젝트")]
        [SerializeField] private GameObject countDisplay;
        [Tooltip("개수 텍스트 UI")]
        [SerializeField] private TextMeshProUGUI amountText;
        [Tooltip("개수 텍스트가 위로 움직이는 거리")]
        [SerializeField] private float countMoveAmount = 25f;
        [Tooltip("픽업 누적 대기 시간")]
        [SerializeField] private float accumulateDelay = 1f;

        /// <summary>
        /// Taken from countDisplay in Awake. Each visual step is guarded on it, so without a
        /// CanvasGroup the label text is still set but never shown.
        /// </summary>
        private CanvasGroup countCanvasGroup;
        /// <summary>
        /// The resting position that every animation starts from, so repeated pops do not drift
        /// upward.
        /// </summary>
        private Vector3 initialCountPosition;
        /// <summary>
        /// The accumulate timer. Non-null means a window is open. It is cleared at the end of the
        /// timer and in OnDisable, which lets the next pickup open a new window.
        /// </summary>
        private MNMCoroutine coroutine;
        private int accumulatedAmount = 0;

        private void Awake()
        {
            // 컴포넌트 초기화
            if (countDisplay != null)
            {
                countCanvasGroup = countDisplay.GetComponent<CanvasGroup>();
                initialCountPosition = countDisplay.transform.localPosition;
            }

            // 초기 상태 설정
            if (countCanvasGroup != null)
            {
                countCanvasGroup.alpha = 0f;
            }
        }

        private void OnEnable()
        {
            PickableResource.OnPicked += HandleItemPicked;
        }

        private void OnDisable()
        {
            // Stopping the timer here leaves accumulatedAmount as it is, so a total pending at
            // disable is added into the next window after re-enable.
            PickableResource.OnPicked -= HandleItemPicked;
            
            if (coroutine != null)
            {
                coroutine.Stop();
                coroutine = null;
            }
        }

        private void HandleItemPicked(TechtreeResources data, int amount)
        {
            // With pickups of 3 and 5 inside one window, the total becomes 8 and the label reads
            // "+8".
            accumulatedAmount += amount;
            
            // 첫 픽업이거나 타이머가 없을 경우에만 새로운 타이머 시작
            if (coroutine == null)
            {
                coroutine = StartAccumulateTimer().ToCoroutine(this);
                coroutine.Start();
            }
        }

        private IEnumerator PlayPickupAnimation(int amount)
        {
            // 개수 텍스트 업데이트
            if (amountText != null)
            {
                amountText.text = $"<sprite=\"currency_icon\" name=\"diamond_icon\"> +{amount}";
            }

            // 초기 상태 설정
            if (countCanvasGroup != null)
            {
                // countCanvasGroup is only set when countDisplay exists, so this guard also makes
                // it safe to use countDisplay.
                countDisplay.transform.localPosition = initialCountPosition;
                countCanvasGroup.alpha = 1f;
            }

            // Only the first half of animationDuration is played. With the default 0.2, the label
            // moves and fades over 0.1 seconds.
            var halfDuration = animationDuration / 2;
            
            // 커스텀 애니메이션을 위한 타이머
            var timer = 0f;
            
            while (timer < halfDuration)
            {
                var progress = timer / halfDuration;
                
                // 개수 텍스트 움직임
                if (countCanvasGroup != null)
                {
                    // The label rises to 30% of countMoveAmount while alpha drops from 1 to 0.
                    // With the default 25 it ends 7.5 units above the start.
                    countDisplay.transform.localPosition = 
                        initialCountPosition + new Vector3(0, countMoveAmount * progress * 0.3f, 0);
                    countCanvasGroup.alpha = 1f - progress;
                }
                
                timer += Time.deltaTime;
                yield return null;
            }
            
            // 최종 상태 보정
            if (countCanvasGroup != null)
            {
                // The loop stops before progress reaches 1, so alpha is set to 0 here to finish
                // fully hidden.
                countCanvasGroup.alpha = 0f;
            }
        }

        private IEnumerator StartAccumulateTimer()
        {
            yield return new WaitForSeconds(accumulateDelay);
            
            // 타이머 종료 시 실제 픽업 처리
            var pickupAmount = accumulatedAmount;
            accumulatedAmount = 0;

            if (countCanvasGroup != null)
            {
                countCanvasGroup.alpha = 0f;
            }
            // This animation is not stored in coroutine, so a new window can open while it is
            // still playing.
            PlayPickupAnimation(pickupAmount).ToCoroutine(this).Start();
            coroutine = null;
        }
    }
}
