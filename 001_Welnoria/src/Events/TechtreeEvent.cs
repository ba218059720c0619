/*
 * Typed techtree event whose payload holds either one tech node or a list of unlocked nodes.
 */
using System.Collections.Generic;
using UnityEngine;

using Welnoria.Techtree;

namespace Welnoria.Events
{
    public class TechtreeEvents : WelnoriaGenericEvent<TechtreeEventData>
    {

    }

    public class TechtreeEventData
    {
        public Techtree.Techtree.TechtreeNode techNode;
        public List<Techtree.Techtree.TechtreeNode> unlockedTechNodes = new List<Techtree.Techtree.TechtreeNode>();

        /// <summary>
        /// This constructor leaves unlockedTechNodes as a new empty list. The list constructor
        /// instead leaves techNode null and keeps the caller's list reference.
        /// </summary>
        public TechtreeEventData(Techtree.Techtree.TechtreeNode _techNode)
        {
            techNode = _techNode;
        }

        public TechtreeEventData(List<Techtree.Techtree.TechtreeNode> _unlockedTechNodes)
        {
            unlockedTechNodes = _unlockedTechNodes;
        }
    }
}
