// Stand-in for DG.DeExtensions (Demigiant's extensions that ship with DOTween): SetAlpha on a
// Color (a copy with the new alpha) and on a uGUI Graphic (sets its color's alpha).
using UnityEngine;
using UnityEngine.UI;

namespace DG.DeExtensions
{
    public static partial class ColorExtensions
    {
        public static Color SetAlpha(this Color color, float alpha) => new Color(color.r, color.g, color.b, alpha);
    }

    public static partial class GraphicExtensions
    {
        public static void SetAlpha(this Graphic graphic, float alpha) => graphic.color = graphic.color.SetAlpha(alpha);
    }
}
