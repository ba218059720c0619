/*
 * A boolean UI toggle whose state lives on the runtime clone, with a static event that reports
 * each actual change. Reads and writes on a non-runtime instance forward to its runtime clone, and
 * LoadDTO combines the initial value with the loaded one.
 */
using Welnoria;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Localization;

namespace TALNENIX.Model
{
    public struct UIOnOffVariableChangeEvent
    {
        public delegate void Delegate(UIOnOffVariable var);

        private static event Delegate OnEvent;

        /// <summary>
        /// Clears all subscribers when Unity starts a play session, so handlers from an earlier
        /// session don't remain when domain reload is skipped.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void RuntimeInitialization()
        {
            OnEvent = null;
        }

        public static void Register(Delegate callback) => OnEvent += callback;

        public static void Unregister(Delegate callback) => OnEvent -= callback;

        public static void Trigger(UIOnOffVariable var)
        {
            OnEvent?.Invoke(var);
        }
        
    }
    public class UIOnOffVariable : DataObject
    {
        [JsonIgnore]
        [SerializeField]
        private LocalizedString _title;

        [JsonIgnore]
        public LocalizedString Title => _title;

        [JsonIgnore]
        public bool IsEnable
        {
            get
            {
                if (!isRuntimeInstance)
                {
                    return (runtimeClone as UIOnOffVariable).IsEnable;
                }
                return _value;
            }
            set
            {
                if (!isRuntimeInstance)
                {
                    (runtimeClone as UIOnOffVariable).IsEnable = value;
                    return;
                }
                
                // Fires the event only on a real change, so setting the same value twice notifies
                // once.
                if (_value != value)
                {
                    _value = value;
                    UIOnOffVariableChangeEvent.Trigger(this);
                }
                
            }
        }
        [SerializeField]
        private bool _value;

        /// <summary>
        /// ORs the initial object's value with the DTO's, so a default of true stays true even when
        /// the DTO says false; the field is set directly, so no change event fires.
        /// </summary>
        public virtual void LoadDTO(UIOnOffDTO dto)
        {
            bool result = false;
            if (GetInitialDataObject() is UIOnOffVariable initialData)
            {
                result = result || initialData._value;
            }
            result = result || dto.Value;

            _value = result;
        }
    }
}
