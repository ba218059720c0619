/*
 * A HotBar subclass with no added behaviour, so it works like any HotBar of its configured type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
  public class TopHotBar : HotBar
  {
  }
}
