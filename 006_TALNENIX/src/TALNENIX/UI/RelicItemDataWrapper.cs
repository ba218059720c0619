/*
 * Mutable holder pairing an AdventureModeRelic with an AdventureModeMapNode in one object; either
 * field may be null.
 */
using TALNENIX.Model;

namespace TALNENIX.UI
{
    public class RelicItemDataWrapper
    {
        public AdventureModeRelic relic;
        public AdventureModeMapNode currentNode;
    }
}
