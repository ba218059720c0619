/*
 * Relays its own enable and disable to inspector-assigned UnityEvents. Activate and Deactivate
 * take an int HotBarActivateType and raise HotBar's static events so that bars of that type show
 * or hide.
 */
using TALNENIX.Manager;
using UnityEngine;
using UnityEngine.Events;

namespace TALNENIX.UI
{
  public enum HotBarActivateType
  {
    Top,
    Bottom,
    Both,
  }
  public class HotBarActivater :MonoBehaviour
  {
    public UnityEvent OnEnabled;
    public UnityEvent OnDisabled;

    void OnEnable()
    {
      OnEnabled?.Invoke();
    }

    void OnDisable()
    {
      OnDisabled?.Invoke();
    }
    

    public void Activate(int activateType)
    {
      // HotBarActivateType.Both (2) has no matching HotBarType, so it is sent as Top and Bottom.
      if (activateType == (int)HotBarActivateType.Both) { Activate((int)HotBarActivateType.Top); Activate((int)HotBarActivateType.Bottom); return; }
      // A direct cast only works because Top (0) and Bottom (1) have the same values in
      // HotBarActivateType and HotBarType.
      HotBar.ActiveEvent?.Invoke((HotBarType)activateType);
    }

    public void Deactivate(int activateType)
    {
      if (activateType == (int)HotBarActivateType.Both) { Deactivate((int)HotBarActivateType.Top); Deactivate((int)HotBarActivateType.Bottom); return; }
      HotBar.DeactiveEvent?.Invoke((HotBarType)activateType);
    }
  }
}
