/*
 * Sets a UI on/off variable's runtime clone to isEnable when the task starts, then runs the normal
 * task initialization.
 */
using TALNENIX.Model;
using Welnoria;

public class UIOnOffTask : TutorialTask
{
    public DataLibrary dataLibrary;
    public UIOnOffVariable targetUI;
    public bool isEnable = true;

    protected override bool Initialization()
    {
        if (targetUI)
        {
            (targetUI.runtimeClone as UIOnOffVariable).IsEnable = isEnable;
        }
        return base.Initialization();
    }
}
