/*
 * Serializable entry that ties a DLC product id to a UI on/off variable.
 */
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class DLCData
    {
        [SerializeField] public string productId;
        [SerializeField] public UIOnOffVariable uiOnOffVariable;
    }
}
