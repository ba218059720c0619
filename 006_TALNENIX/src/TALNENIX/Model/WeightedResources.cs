using Welnoria.Techtree;

namespace TALNENIX.Model
{
    /// <summary>
    /// A resource with a drop weight.
    /// </summary>
    public class WeightedResources : TechtreeResources
    {
        public int weight;
    }
}
