// Stand-in for the Agents Navigation package's hybrid AgentAuthoring (ProjectDawn.Navigation.Hybrid),
// continued: an agent placed by a script after it woke (a spawner sets the position right after
// Instantiate) starts its entity from there at its first frame.

namespace ProjectDawn.Navigation.Hybrid
{
    public partial class AgentAuthoring
    {
        void Start() => OnEnable();
    }
}
