/*
 * Holds a boss's weighted attack patterns and draws one at random, optionally keeping one given
 * pattern out of a single draw. BossPatternLootTable lays out cumulative weight ranges after a
 * reserved do-nothing span, leaving a leading span that no pattern covers.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Model {
    public class BossAttackTable : ScriptableObject {
    	public BossPatternLootTable lootTable;
    	public BossPattern GetPattern() => lootTable.GetLoot()?.Loot;

    	/// <summary>
    	/// Sets the excluded pattern's weight to 0 and recomputes the ranges before drawing, then
    	/// restores the weight and recomputes again, so the table is left as it was. A pattern not
    	/// in the table gives an ordinary draw.
    	/// </summary>
    	public BossPattern GetPatternWithout(BossPattern pattern) {
    		float currentWeight = 0f;
    		int index = -1;

    		for(int i = 0; i < lootTable.ObjectsToLoot.Count; i++) {
    			if(lootTable.ObjectsToLoot[i].Loot == pattern) {
    				index = i;
    				currentWeight = lootTable.ObjectsToLoot[index].Weight;
    				lootTable.ObjectsToLoot[index].Weight = 0;
    			}
    		}

    		ComputeWeights();
    		BossPattern result = lootTable.GetLoot()?.Loot;

    		if(index >= 0) {
    			lootTable.ObjectsToLoot[index].Weight = currentWeight;
    			ComputeWeights();
    		}

    		return result;
    	}

    	public virtual void ComputeWeights() {
    		lootTable.ComputeWeights();
    	}
    }

    [System.Serializable]
    public class BossPattern {
    	public BossActionState action;
    	public int restCount;
    	public int executeCount = 1;
    }

    [System.Serializable]
    public class BossPatternLoot : MMLoot<BossPattern> { }

    [System.Serializable]
    public class BossPatternLootTable : MMLootTable<BossPatternLoot, BossPattern> {
    	public float weightToDoNothing = 100.0f;
    	public float chanceDoNothingPercentage;

    	public override void ComputeWeights() {
    		if (ObjectsToLoot == null) { return; }

    		if (ObjectsToLoot.Count == 0) { return; }

    		// Ranges start after the do-nothing span. For example, do-nothing 100 with weights 50
    		// and 150 gives ranges 100–150 and 150–300 and a total of 300. The chances come out
    		// near 16.7% and 50%, and 33.3% for doing nothing.
    		_maximumWeightSoFar = weightToDoNothing;

    		foreach (BossPatternLoot loot in ObjectsToLoot) {
    			if (loot.Weight >= 0f) {
    				loot.RangeFrom = _maximumWeightSoFar;
    				_maximumWeightSoFar += loot.Weight;
    				loot.RangeTo = _maximumWeightSoFar;
    			}
    			else {
    				loot.Weight = 0;
    			}
    		}

    		WeightsTotal = _maximumWeightSoFar;

    		foreach (BossPatternLoot loot in ObjectsToLoot) {
    			loot.ChancePercentage = (loot.Weight / WeightsTotal) * 100f;
    		}

    		chanceDoNothingPercentage = (weightToDoNothing / WeightsTotal) * 100f;

    		_weightsComputed = true;
    	}

    }
}
