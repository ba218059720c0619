// Stand-in for the GD.MinMaxSlider inspector package: its attribute draws a min-max slider in the
// inspector; the project only imports the namespace, and nothing reads the attribute at run time.
namespace GD.MinMaxSlider
{
    public partial class MinMaxSliderAttribute : UnityEngine.PropertyAttribute { }
}
