/*
 * Records one drawn map line together with the two node views it joins, so map code can recolor it
 * later; SetColor does nothing when no line renderer is assigned.
 */
using System;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace TALNENIX.UI
{
    [Serializable]
    public class LineConnection
    {
        public UILineRenderer uiLineRenderer;
        public AdventureModeMapNodeView from;
        public AdventureModeMapNodeView to;
        
        public LineConnection(UILineRenderer uiLineRenderer, AdventureModeMapNodeView from, AdventureModeMapNodeView to)
        {
            this.uiLineRenderer = uiLineRenderer;
            this.from = from;
            this.to = to;
        }
        
        public void SetColor(Color color)
        {
            if (uiLineRenderer != null)
            {
                uiLineRenderer.color = color;
            }
        }
    }
}
