// Stand-in for the director's side of Unity's Playables API: connecting a clip playable to a mixer's
// input, setting that input's weight and a playable's duration, as a playing timeline does when it
// builds and evaluates its graph. Tests use these to act as the director.
namespace UnityEngine.Playables
{
    public partial struct PlayableGraph
    {
        public bool Connect<U, V>(U source, int sourceOutputPort, V destination, int destinationInputPort)
            where U : struct, IPlayable where V : struct, IPlayable
        {
            var node = destination.Node;
            if (node?.inputs == null || destinationInputPort < 0 || destinationInputPort >= node.inputs.Length) return false;
            node.inputs[destinationInputPort] = new Playable(source.Node);
            return true;
        }
    }

    public static partial class PlayableExtensions
    {
        public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable
        {
            var node = playable.Node;
            if (node?.weights != null && inputIndex >= 0 && inputIndex < node.weights.Length) node.weights[inputIndex] = weight;
        }

        public static void SetDuration<U>(this U playable, double value) where U : struct, IPlayable
        {
            var node = playable.Node;
            if (node != null) node.duration = value;
        }
    }
}
