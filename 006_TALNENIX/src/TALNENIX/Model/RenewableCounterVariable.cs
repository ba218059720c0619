/*
 * A counter paired with a creation time in Unix seconds, plus a refill amount and duration;
 * RemainTimeToRefill measures against the network clock. State enters from a saved
 * RenewableCounterVariableRuntime or a RenewableCounterDTO, and the save object references the
 * same CounterWithDate rather than a copy.
 */
using System;
using Welnoria;
using Welnoria.Localization;
using Dradaria;
using Dradaria.Network;
using MyBox;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Localization;

namespace TALNENIX.Model
{
    [Serializable]
    public class CounterWithDate
    {
        public long createAt;
        public int counter;
    }
    public class RenewableCounterVariable : DataObject {
        [SerializeField]
        public CounterWithDate value;
        
        public int refillAmount = 3;
        public long refillDuration;

        public int RemainCount => value.counter;
        private long CreateAt => value.createAt;

        public UILocalization rewardReadyInfoText;

        private bool _isLocalNotificationRegistered = false;
        
        /// <summary>
        /// Only a non-runtime instance clones; the copy gets the refill settings and text but a new
        /// CounterWithDate with counter 0 and createAt 0, so the design instance's value is not
        /// shared with it.
        /// </summary>
        public override void CloneToRuntimeLibrary(GameObject _ownerGameObject = null)
        {
            // Only clone Runtime Data when Data is Runtime Serialization
            if (relatedLibraryObject != null)
            {
                if (!relatedLibraryObject.IsRuntimeSerialization(GetType().Name)) return;

                if (!isRuntimeInstance)
                {
                    RenewableCounterVariable localDataTyped = relatedLibraryObject.CloneDataObjectToRuntime(this, _ownerGameObject) as RenewableCounterVariable;
                    localDataTyped.refillAmount = refillAmount;
                    localDataTyped.refillDuration = refillDuration;
                    localDataTyped.value = new CounterWithDate();
                    localDataTyped.rewardReadyInfoText = rewardReadyInfoText;

                }
            }
        }
        /// <summary>
        /// Seconds until createAt plus refillDuration, floored at 0: createAt 1000, duration 3600
        /// and now 2000 give 2600; past that point it stays 0.
        /// </summary>
        public long RemainTimeToRefill()
        {
            long now = NetworkService.Instance.NowUnixSecond;
            return Math.Max(CreateAt + refillDuration - now,0);
        }
        
        public override SerializableDataObject GetSerializedData() {
            return new RenewableCounterVariableRuntime(this);
        }

        
        /// <summary>
        /// Builds a new CounterWithDate instead of keeping the saved object, so later changes to
        /// the count don't alter it.
        /// </summary>
        public override void SetSerializedData(object _data) {
            var data = (RenewableCounterVariableRuntime)_data;
            value = new CounterWithDate();
            value.counter = data.value.counter;
            value.createAt = data.value.createAt;
        }

        /// <summary>
        /// Writes into the existing value, so value must already be set, as it is on a runtime copy
        /// after cloning.
        /// </summary>
        public virtual void LoadDTO(RenewableCounterDTO dto)
        {
            value.createAt = dto.CreateAt;
            value.counter = dto.Counter;
        }
    }
    
    
    public class RenewableCounterVariableRuntime : SerializableDataObject {
        public CounterWithDate value;

        public long refillDuration;
        public int refillAmount = 3;


        public RenewableCounterVariableRuntime() {
            value = new CounterWithDate();
            refillAmount = 3;
            refillDuration = 0;
        }
        /// <summary>
        /// value is the same object as the variable's, so this save data reflects later changes to
        /// the count.
        /// </summary>
        public RenewableCounterVariableRuntime(RenewableCounterVariable _value) : this() {
            value = _value.value;
            refillAmount = _value.refillAmount;
            refillDuration = _value.refillDuration;
        }
    }

}
