/*
 * Saved boolean flag keyed by id; PlayerId is write-only.
 */
namespace TALNENIX.Model
{
    public class UIOnOffDTO
    {
        public string PlayerId { set => playerId = value; }
        public string Id { get; set; }
        public bool Value { get; set; }
        private string playerId;
    }
}
