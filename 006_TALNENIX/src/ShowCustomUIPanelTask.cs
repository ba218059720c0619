using UnityEngine;

/// <summary>
/// Tutorial step that shows its own UI panel, a copy of the prefab placed on the tutorial panel,
/// from its start until the task is reset.
/// </summary>
public class ShowCustomUIPanelTask : TutorialTask
{
    public GameObject customPanelPrefab;

    protected GameObject _customPanel;

    protected override bool Initialization()
    {
        if (customPanelPrefab && !_customPanel)
        {
            _customPanel = Instantiate(customPanelPrefab, TutorialPanel.Instance.transform);
        }
        return base.Initialization();
    }

    public override void Reset()
    {
        base.Reset();
        if (_customPanel)
        {
            Destroy(_customPanel);
        }
    }
}
