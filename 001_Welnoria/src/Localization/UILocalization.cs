/*
 * Localization subclass with no members, still found by the manager's untyped key scan.
 */
using UnityEngine;

using UnityEngine.Localization;

using UnityEngine.UIElements;

namespace Welnoria.Localization
{
    public class UILocalization : Localization
    {
    }
}
