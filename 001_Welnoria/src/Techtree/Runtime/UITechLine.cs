/*
 * Stretches and rotates an image every frame so that it spans two RectTransforms, using the chosen
 * orientation to pick which edge or centre of each rect is joined. Positions are in world space,
 * so rect sizes are scaled up by the canvas scale factor to find the endpoints, and the length is
 * scaled back down before it becomes sizeDelta. The colour is reapplied each frame, so later
 * changes to lineColor show up.
 */
using UnityEngine;

namespace Welnoria.Techtree.Runtime
{
    public class UITechLine : MonoBehaviour
    {
        public UnityEngine.UI.Image image;

        [Tooltip("Line width")]
        public float lineWidth;

        public Color lineColor;

        public RectTransform pos1, pos2;

        /// <summary>
        /// Applied to the image each frame, this decides which part of the line sits on _point2;
        /// for example, an x of 0 makes the line start there and reach toward _point1.
        /// </summary>
        public Vector2 pivot;

        public TechtreeUIBuilder.LineOrientation lineOrientation;

        void Start()
        {
           image.color = lineColor;
        }


        void Update()
        {
            // Stays idle until both ends are assigned.
            if (pos2 == null || pos1 == null)
                return;

            Vector2 _point1 = Vector3.zero;
            Vector2 _point2 = Vector3.zero;

            float _scale = image.canvas.scaleFactor;
            Vector2 _size1 = pos1.sizeDelta * _scale;
            Vector2 _size2 = pos2.sizeDelta * _scale;

            // An orientation without a case leaves both points at zero.
            switch (lineOrientation)
            {
                case TechtreeUIBuilder.LineOrientation.centerTop:
                    // The offsets assume a top-left pivot: adding x moves right and subtracting y
                    // moves down within each rect. Note that sizeDelta is in local units, while
                    // position is in world units, so sizes are scaled by the canvas scale factor.
                    _point1 = new Vector3(pos1.position.x + (_size1.x * 0.5f), pos1.position.y);
                    _point2 = new Vector3(pos2.position.x + (_size2.x * 0.5f), pos2.position.y - _size2.y);
                    break;
                case TechtreeUIBuilder.LineOrientation.centerBottom:
                    _point1 = new Vector3(pos1.position.x + (_size1.x * 0.5f), pos1.position.y - _size1.y);
                    _point2 = new Vector3(pos2.position.x + (_size2.x * 0.5f), pos2.position.y);
                    break;
                case TechtreeUIBuilder.LineOrientation.centerLeft:
                    _point1 = new Vector3(pos1.position.x, pos1.position.y - (_size1.y * 0.5f));
                    _point2 = new Vector3(pos2.position.x + (_size2.x), pos2.position.y - (_size2.y * 0.5f));
                    break;
                case TechtreeUIBuilder.LineOrientation.centerRight:
                    _point1 = new Vector3(pos1.position.x + (_size1.x), pos1.position.y - (_size1.y * 0.5f));
                    _point2 = new Vector3(pos2.position.x, pos2.position.y - (_size2.y * 0.5f));
                    break;
                case TechtreeUIBuilder.LineOrientation.centerMiddle:
                    _point1 = new Vector3(pos1.position.x + (_size1.x * 0.5f), pos1.position.y - (_size1.y * 0.5f));
                    _point2 = new Vector3(pos2.position.x + (_size2.x * 0.5f), pos2.position.y - (_size2.y * 0.5f));
                    break;
            }

            // Example: a _pt of (300, 400) at scale 2 gives a magnitude of 500, a local length of
            // 250, and an angle of atan2(400, 300), about 53.13 degrees.
            Vector2 _pt = (_point1 - _point2);
            image.rectTransform.sizeDelta = new Vector2(_pt.magnitude/ image.canvas.scaleFactor, lineWidth);

            image.rectTransform.pivot = pivot;
            image.rectTransform.position = _point2;

            float _angle = Mathf.Atan2(_pt.y, _pt.x) * Mathf.Rad2Deg;
            image.rectTransform.rotation = Quaternion.Euler(0, 0, _angle);
            image.color = lineColor;
        }
    }

}
