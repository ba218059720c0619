/*
 * Registers this object with the minimap controller while it is enabled and unregisters it when
 * disabled. This only happens when a controller instance exists. It carries the color, order and
 * scale for its marker.
 */
using UnityEngine;
using TALNENIX.UI;
using MoreMountains.Tools;

namespace TALNENIX.World
{
    [DisallowMultipleComponent]
    public class MinimapMarker : MonoBehaviour
    {
        public Color MarkerColor = Color.white;
        public int Order = 1;
        public int Scale = 1;

        private void OnEnable()
        {
            if (MinimapController.HasInstance)
                MinimapController.Instance.AddMarker(this);
        }

        private void OnDisable()
        {
            if (MinimapController.HasInstance)
                MinimapController.Instance.RemoveMarker(this);
        }
    }
}
