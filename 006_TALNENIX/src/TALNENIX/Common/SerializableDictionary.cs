/*
 * Lets Unity serialize a Dictionary by copying its pairs into two parallel hidden lists before
 * serialization and rebuilding the dictionary from them afterwards.
 */
using System.Collections.Generic;

using UnityEngine;

namespace TALNENIX.Common
{
    [System.Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField, HideInInspector] private List<TKey> keyData = new List<TKey>();
        [SerializeField, HideInInspector] private List<TValue> valueData = new List<TValue>();

        #region ISerializationCallbackReceiver

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            this.Clear();

            // Pairs beyond the shorter list are dropped, and the indexer lets a repeated key keep
            // its last value: keys [a, b, a] with values [1, 2, 3] give {a: 3, b: 2}.
            for (int i = 0; i < this.keyData.Count && i < this.valueData.Count; i++)
            {
                this[this.keyData[i]] = this.valueData[i];
            }
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            this.keyData.Clear();
            this.valueData.Clear();

            foreach (var item in this)
            {
                this.keyData.Add(item.Key);
                this.valueData.Add(item.Value);
            }
        }

        #endregion
    }
}
