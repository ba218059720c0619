/*
 * Two blending choices, Override and Additive; Override is zero and the default.
 */
namespace Midalio
{
    public enum AnimationBlendingMode
    {
        Override, Additive
    }
}
