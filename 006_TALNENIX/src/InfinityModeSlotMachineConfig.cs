/*
 * Asset holding the array of InfinityModeSlotMachinePriceConfig entries used for reroll prices.
 */
using System;
using TALNENIX.Model;
using UnityEngine;

[Serializable]
public class InfinityModeSlotMachineConfig : ScriptableObject
{
	public InfinityModeSlotMachinePriceConfig[] RerollPriceConfig;
}
