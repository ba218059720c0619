/*
 * Keeps a pool of item controllers under Container. The pool only ever grows to the largest list
 * drawn so far. Items beyond the current list are hidden rather than destroyed, so they can be
 * reused on later updates.
 */
using UnityEngine;
using System.Collections.Generic;
using TALNENIX.Model;

namespace TALNENIX.UI
{
  public class InstanceEnhanceListView : MonoBehaviour
  {
    public Transform Container;
    public InstanceEnhanceController Prefab;

    List<InstanceEnhanceController> _items;

    public void UpdateView(List<InstanceEnhanceData> enhanceItems)
    {
      GenerateItems(enhanceItems.Count);

      // The loop covers the whole pool, so with a pool of 5 and 3 entries, items 0 to 2 are drawn
      // and items 3 and 4 are hidden.
      for(int i = 0; i < _items.Count; i++)
      {
        if (i < enhanceItems.Count)
        {
          _items[i].Draw(enhanceItems[i]);
        }
        else
        {
          _items[i].Hide();
        }
      }
    }

    void GenerateItems(int num)
    {
      if(_items == null)
      {
        _items = new List<InstanceEnhanceController>();
      }

      // need to spawn items to make it enough
      if(_items.Count < num)
      {
        // With 2 pooled items and num 5, this spawns 3 more; when num is smaller, nothing is
        // removed.
        int itemToSpawnCount = num - _items.Count;
        for(int i = 0; i < itemToSpawnCount; i++)
        {
          var go = Instantiate(Prefab, Container);
          _items.Add(go);
        }
      }
    }
  }
}
