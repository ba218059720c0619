/*
 * Saved unlock flag and current level for one skill; PlayerId can be set but not read.
 */
namespace TALNENIX.Model
{
    public class SkillUnlockDTO
    {
        public string PlayerId { set => playerId = value; }
        public string Id { get; set; }
        public bool Unlocked { get; set; }
        public int CurrentLevel { get; set; }
        private string playerId;
    }
}
