// Stand-in for the missing part of the Unity UI Extensions asset (UnityEngine.UI.Extensions): a UI
// line graphic that holds its points and colour; nothing is drawn.
namespace UnityEngine.UI.Extensions
{
    public partial class UILineRenderer : MaskableGraphic
    {
        [SerializeField] Vector2[] m_points = new Vector2[0];

        public Vector2[] Points
        {
            get => m_points;
            set => m_points = value;
        }
    }
}
