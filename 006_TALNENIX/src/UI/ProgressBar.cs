/*
 * UI progress bar that writes a numeric or percent label and fills one or three Image segments.
 * SetValue touches only the label and SetProgressByPercent only the images, so an update normally
 * calls both. ShowBar and HideBar toggle the whole GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ProgressBar : MonoBehaviour
    {
        public Image foregroundBarStart;

        public Image foregroundBarMiddle;

        public Image foregroundBarEnd;

        public Text valueText;

        public virtual void SetValue(float value, string format = "N2")
        {
            if (valueText)
            {
                // Formats and then reparses as decimal so that G29 drops trailing zeros. Examples:
                // 3.5 gives "3.50" and then "3.5", 2 gives "2", and 1234.5 gives "1,234.50" then
                // "1234.5", since decimal.Parse accepts group separators.
                var minimizedString = value.ToString(format);
                valueText.text = decimal.Parse(minimizedString).ToString("G29");
            }
        }

        public virtual void SetValue(float value, float maxValue, string format = "N2")
        {
            if (valueText)
            {
                // Shows the ratio as a whole percent, e.g. 30 of 120 is 0.25 and shows 25 with a
                // culture-placed percent sign. The division is float, so a maxValue of 0 yields
                // infinity or NaN instead of an exception.
                valueText.text = (value / maxValue).ToString("P0") ?? "";
            }
        }


        /// <summary>
        /// One fills only the middle image. StartMiddleEnd treats the three images as one bar and
        /// spreads the filled width across them from start to end.
        /// </summary>
        public virtual void SetProgressByPercent(float percent, ProgressBarType type = ProgressBarType.One)
        {
            switch (type)
            {
                case ProgressBarType.One:
                {
                    if (foregroundBarMiddle)
                    {
                        foregroundBarMiddle.fillAmount = percent;
                    }

                    break;
                }
                case ProgressBarType.StartMiddleEnd:
                {
                    // Example: widths 20, 60 and 20 with percent 0.5 give percentWidth 50. Start
                    // gets 50/20 = 2.5, middle gets (50-20)/60 = 0.5 and end gets (50-80)/20 =
                    // -1.5. Image.fillAmount clamps to 0..1, so these become 1, 0.5 and 0.
                    var percentWidth =
                        (foregroundBarStart.rectTransform.rect.width + foregroundBarMiddle.rectTransform.rect.width +
                         foregroundBarEnd.rectTransform.rect.width)
                        * percent;
                    var startMaxWidth = foregroundBarStart.rectTransform.rect.width;
                    var middleMaxWidth = foregroundBarStart.rectTransform.rect.width +
                                         foregroundBarMiddle.rectTransform.rect.width;
                    var endMaxWidth = foregroundBarStart.rectTransform.rect.width +
                                      foregroundBarMiddle.rectTransform.rect.width +
                                      foregroundBarEnd.rectTransform.rect.width;
                    if (foregroundBarStart)
                    {
                        // Approximately forces exactly 1 when the fill ends right at a segment's
                        // cumulative edge, so float error cannot leave a hairline gap.
                        foregroundBarStart.fillAmount = Mathf.Approximately(percentWidth, startMaxWidth)
                            ? 1
                            : percentWidth / startMaxWidth;

                        //앞에 만땅이면 두번째 시작
                    }

                    if (foregroundBarMiddle)
                    {
                        foregroundBarMiddle.fillAmount = Mathf.Approximately(percentWidth, middleMaxWidth)
                            ? 1
                            : (percentWidth - startMaxWidth) / foregroundBarMiddle.rectTransform.rect.width;
                    }

                    if (foregroundBarEnd)
                    {
                        foregroundBarEnd.fillAmount = Mathf.Approximately(percentWidth, endMaxWidth)
                            ? 1
                            : (percentWidth - middleMaxWidth) / foregroundBarEnd.rectTransform.rect.width;
                    }

                    break;
                }
            }
        }


        /// <summary>
        /// Activation covers the whole GameObject, so the label is hidden along with the images.
        /// </summary>
        public virtual void ShowBar()
        {
            gameObject.SetActive(true);
        }

        public virtual void HideBar()
        {
            gameObject.SetActive(false);
        }
    }
}
