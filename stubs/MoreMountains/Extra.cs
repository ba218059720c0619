// Stand-in for MoreMountains Tools, TopDownEngine and Feedbacks: members the game calls that the
// other files lack (MMDebug.DebugLogTime with any message object; CharacterMovement.MovementSpeed,
// the current walking speed; MMFeedbacks.Initialization(bool)).
namespace MoreMountains.Tools
{
    public static partial class MMDebug
    {
        public static void DebugLogTime(object message) => DebugLogTime(message?.ToString());
    }
}

namespace MoreMountains.TopDownEngine
{
    public partial class CharacterMovement
    {
        public float MovementSpeed
        {
            get => _movementSpeed;
            set => _movementSpeed = value;
        }
    }
}

namespace MoreMountains.Feedbacks
{
    public partial class MMFeedbacks
    {
        public virtual void Initialization(bool forceInitIfPlaying) => Initialization();
    }
}
