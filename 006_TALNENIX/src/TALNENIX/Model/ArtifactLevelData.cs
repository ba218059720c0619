/*
 * Serializable settings for an artifact's level curve, with maxLevel and maxValue held to at least
 * 1 in the inspector.
 */
using MyBox;
using Newtonsoft.Json;
using System;
using UnityEngine;
using Welnoria;
using Dradaria.Extensions;
using TALNENIX.Common;

namespace TALNENIX.Model
{
    [Serializable]
    public class ArtifactLevelData
    {
        [SerializeField]
        public AnimationCurveType curveType;

        [SerializeField]
        [Min(1)]
        public int maxLevel = 1;

        [SerializeField]
        [Min(1)]
        public float maxValue = 1;

        [SerializeField]
        public AnimationCurve levelBoostCurve = new();
        
        /// <summary>
        /// Regenerates levelBoostCurve from maxLevel, maxValue and curveType through the AutoFill
        /// extension.
        /// </summary>
        public void AutoFill()
        {
            levelBoostCurve.AutoFill(maxLevel,maxValue,curveType);
        }

    }
}
