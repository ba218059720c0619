/*
 * Saved per-player counter with an id, creation timestamp and count; PlayerId can be set but not
 * read.
 */
namespace TALNENIX.Model
{
    public class RenewableCounterDTO
    {
        public string PlayerId { set => playerId = value; }
        public string Id { get; set; }
        public long CreateAt { get; set; }
        public int Counter { get; set; }
        private string playerId;
    }
}
