// Stand-in for the exposed-reference side of Unity's PlayableDirector and PlayableGraph: the director
// is the table its graph resolves ExposedReference<T> against: its serialized scene objects by name;
// a name it does not hold leaves the reference to its default value.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public partial class PlayableDirector : IExposedPropertyTable
    {
        [SerializeField] Dictionary<PropertyName, Object> m_ExposedReferences = new Dictionary<PropertyName, Object>();

        public Object GetReferenceValue(PropertyName id, out bool idValid)
        {
            idValid = m_ExposedReferences.TryGetValue(id, out var value);
            return value;
        }
    }

    public partial struct PlayableGraph
    {
        public IExposedPropertyTable GetResolver() => data?.resolver;
    }
}
