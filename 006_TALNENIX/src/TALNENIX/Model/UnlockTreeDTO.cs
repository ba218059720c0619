/*
 * Saved unlock tree with its nodes' researched and unlocked flags. Nodes exposes a private list
 * that starts empty and cannot be replaced, so entries are added to it in place; PlayerId and
 * TreeId are write-only.
 */
using System.Collections.Generic;

namespace TALNENIX.Model
{
    public class UnlockTreeDTO
    {
        public List<UnlockTreeNodeDTO> Nodes => nodes;
        public string PlayerId { set => playerId = value;}
        public string Id { get; set; }

        private string playerId;
        private List<UnlockTreeNodeDTO> nodes = new();
    }

    public class UnlockTreeNodeDTO
    {
        public string PlayerId { set => playerId = value; }
        public string Id { get; set; }
        public string TreeId { set => treeId = value; }
        public bool Researched { get; set; }
        public bool Unlocked { get; set; }

        private string playerId;
        private string treeId;
    }
}
