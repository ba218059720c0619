/*
 * Stores the list given to Initialization, and Draw passes that stored list to the view, so
 * Initialization has to run before Draw.
 */
using TALNENIX.Model;
using UnityEngine;
using System.Collections.Generic;

namespace TALNENIX.UI
{
  [RequireComponent(typeof(InstanceEnhanceListView))]
  public class InstanceEnhanceListController : MonoBehaviour
  {
    public InstanceEnhanceListView View;

    List<InstanceEnhanceData> _enhanceItems;

    public void Initialization(List<InstanceEnhanceData> enhanceItems)
    {
      _enhanceItems = enhanceItems;
    }

    public void Draw()
    {
      View.UpdateView(_enhanceItems);
    }
  }
}
