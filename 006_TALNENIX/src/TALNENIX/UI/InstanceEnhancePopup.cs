/*
 * On open, the popup asks the enhancement manager for NumOfCandidate candidates, which is one,
 * then initializes the list controller with them and draws it.
 */
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.UI
{
  public class InstanceEnhancePopup : BasePopup
  {
    private const int NumOfCandidate = 1;

    public InstanceEnhanceListController Controller;

    public override void Open()
    {
      base.Open();

      var candidates = MMSingleton<Manager.InstanceEnhanceManager>.Instance.GetInstanceEnhanceCandidate(NumOfCandidate);
      Controller.Initialization(candidates);
      Controller.Draw();
    }
  }
}
