// Stand-in for the Abu tutorial-mask asset: the full-screen fade image and the highlight that marks
// a target. They are uGUI graphics holding their colour and enabled state; nothing is drawn.
using UnityEngine.UI;

namespace Abu
{
    public partial class TutorialFadeImage : MaskableGraphic { }

    public partial class TutorialHighlight : MaskableGraphic { }
}
