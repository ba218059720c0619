/*
 * Saved completion state of one tutorial with its start and completion timestamps; PlayerId is
 * write-only.
 */
namespace TALNENIX.Model
{
    public class TutorialDTO
    {
        public string PlayerId { set => playerId = value; }
        public string Id { get; set; }
        public bool IsComplete { get; set; }
        public long StartTime { get; set; }
        public long CompleteTime { get; set; }
        private string playerId;
    }
}
