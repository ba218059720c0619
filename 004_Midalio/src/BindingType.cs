namespace Midalio
{
    /// <summary>
    /// Unknown is zero, so an uninitialized binding reads as Unknown.
    /// </summary>
    public enum BindingType
    {
        Unknown, Translation, Quaternion, EulerAngles, HumanMuscle, Scale
    }
}
