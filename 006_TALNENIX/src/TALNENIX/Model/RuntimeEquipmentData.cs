/*
 * Serializable snapshot of an equipment item's mutable state, built from a live EquipmentData and
 * read back by its SetSerializedData.
 */
using MoreMountains.Tools;
using TALNENIX.Common;
using Welnoria;
using System.Collections.Generic;

namespace TALNENIX.Model
{
    public class RuntimeEquipmentData : SerializableDataObject
    {
        public EquipmentTypeTarget targetEquipID;
    	public EquipmentTypeTarget currentEquipped;
    	
    	public bool isNew;
    	public int level;
    	
    	public RarityType rarity;
    	public bool isSGrade;
    	
    	public List<EquipmentEventActionMeta> actionMetas = new();

    	/// <summary>
    	/// Copies the six fields that SetSerializedData restores; the isNew getter just returns the
    	/// backing flag.
    	/// </summary>
    	public RuntimeEquipmentData(EquipmentData _value) {
    		this.isNew = _value.isNew;
    		this.level = _value.level;
    		this.targetEquipID = _value.targetEquipID;
    		this.currentEquipped = _value.currentEquipped;
    		this.rarity = _value.rarity;
    		this.isSGrade = _value.isSGrade;
    	}
    }
}
