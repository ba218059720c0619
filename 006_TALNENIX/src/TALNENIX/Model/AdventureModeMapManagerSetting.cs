/*
 * Asset that groups the possible map nodes, relics and curses into three lists edited in the
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.Model
{
    public class AdventureModeMapManagerSetting : ScriptableObject
    {
        public List<AdventureModePossibleMapNode> possibleMapNodes;
        public List<AdventureModeRelic> relics;
        public List<AdventureModeCurse> curses;
    }
}
