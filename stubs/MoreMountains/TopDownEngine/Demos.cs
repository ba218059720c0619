// Stand-in for the MoreMountains.TopDownEngine.Demos namespace, which the project only imports;
// one plain type gives the namespace a place to exist.
namespace MoreMountains.TopDownEngine.Demos
{
    public partial class DemoNamespaceMarker { }
}
