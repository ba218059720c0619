/*
 * Stores a stat value as either an integer or a float, and the type field chooses which of the two
 * held values is read and written. StatValueBase supplies defaults that return 0 and ignore
 * writes. Each subclass overrides only its own kind, so reading the other kind yields 0.
 */
using System;
using TALNENIX.Common;
using R3;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class StatValueSelector
    {
        public StatValueType type;

        [SerializeField] protected StatValueInt _valueInteger = new StatValueInt();

        [SerializeField] protected StatValueFloat _valueFloat = new StatValueFloat();

        public virtual StatValueType GetValueType()
        {
            return type;
        }

        /// <summary>
        /// An Integer selector truncates toward zero, so 3.9 stores 3 and -2.7 stores -2; any other
        /// type stores nothing.
        /// </summary>
        public void SetValue(float value)
        {
            switch (type)
            {
                case StatValueType.Integer:
                    _valueInteger.SetInt((int)value);
                    break;
                case StatValueType.Float:
                    _valueFloat.SetFloat(value);
                    break;
            }
        }
        
        /// <summary>
        /// Reads through the active slot, so GetFloat on an Integer selector returns 0 rather than
        /// the integer; StatRecord checks isFloat before choosing which getter to call.
        /// </summary>
        public int GetInt()
        {
            return GetValue().GetInt();
        }
        
        public float GetFloat()
        {
            return GetValue().GetFloat();
        }

        public StatValueBase GetValue()
        {
            switch (GetValueType())
            {
                case StatValueType.Integer:
                    return _valueInteger;
                case StatValueType.Float:
                    return _valueFloat;
                default:
                    // Any type other than Integer or Float throws here, which also affects GetInt
                    // and GetFloat.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
    
    
    public abstract class StatValueBase
    {
        public virtual bool isFloat => false;
        
        public virtual int GetInt()
        {
            return 0;
        }

        public virtual void SetInt(int value)
        {
        }

        public virtual float GetFloat()
        {
            return 0;
        }
        
        public virtual void SetFloat(float value)
        {
        }
    }
    
    [Serializable]
    public class StatValueFloat : StatValueBase
    {
        public float value;

        public override bool isFloat => true;

        public override float GetFloat() => value;

        public override void SetFloat(float value)
        {
            this.value = value;
        }
    }

    [Serializable]
    public class StatValueInt : StatValueBase
    {
        public int value;

        public override int GetInt() => value;

        public override void SetInt(int value)
        {
            this.value = value;
        }
    }
}
