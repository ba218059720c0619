/*
 * Finds the sibling InputActionTrigger when none is assigned, flags it to be ignored by the same
 * input action in its hierarchy, and toggles its GameObject's activation.
 */
using UnityEngine;

namespace TALNENIX.Common
{
[RequireComponent(typeof(UI.InputActionTrigger))]
public class InputActionTriggerObject:MonoBehaviour
{
    public UI.InputActionTrigger Trigger;

    private void Awake()
    {
        if (Trigger == null)
        {
            Trigger = GetComponent<UI.InputActionTrigger>();
        }

        if (Trigger != null)
        {
            Trigger.IsIgnoredBySameInputActionInHierarchy = true;
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// Reads activeInHierarchy, so it stays false under an inactive parent even after
    /// SetActive(true).
    /// </summary>
    public bool IsActive => gameObject.activeInHierarchy;
}
}
