/*
 * Saved integer amount of one techtree resource; PlayerId is write-only.
 */
namespace TALNENIX.Model
{
    public class TechtreeResourcesDTO
    {
        public string PlayerId { set => playerId = value; }
        public string Id { get; set; }
        public int Value { get; set; }
        private string playerId;
    }
}
