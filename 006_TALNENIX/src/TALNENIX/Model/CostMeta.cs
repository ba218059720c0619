/*
 * Serializable pair of a techtree resource and a double amount of it.
 */
using System;
using UnityEngine;
using Welnoria;
using Welnoria.Techtree;
using Welnoria.Attributes;


namespace TALNENIX.Model
{
    [Serializable]
    public sealed class CostMeta
    {
        public TechtreeResources Resource;
        public double Amount;
    }
}
