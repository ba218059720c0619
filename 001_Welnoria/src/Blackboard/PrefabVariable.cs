/*
 * Blackboard variable holding a GameObject; it declares no serialization overrides of its own.
 */
using UnityEngine;


using Welnoria.Localization;

namespace Welnoria.Blackboard
{
    public class PrefabVariable : BlackboardGenericVariable<GameObject>
    {

    }
}
