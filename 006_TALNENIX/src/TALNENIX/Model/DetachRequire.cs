/*
 * Pairs a techtree resource with a base value held at least 1.
 */
using Welnoria.Techtree;
using System;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class DetachRequire
    {
        public TechtreeResources resource;
        [Min(1)] public float baseValue;
    }
}
