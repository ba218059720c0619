/*
 * Two progress bar variants, One and StartMiddleEnd, with One as the zero default.
 */
namespace UI
{
    public enum ProgressBarType
    {
        One,
        StartMiddleEnd
    }
}
