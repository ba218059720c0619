/*
 * Supplies the order in which stat records apply modifier operators, from a settings asset loaded
 * once from the StatsSettings resource path. When no asset is found, each access returns a new
 * uncached instance with the default order Add, Subtract, MultiplyAdd, Multiply, Divide. The
 * setter can install a replacement.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.Model
{
    public class StatsSetting : ScriptableObject
    {
        private static StatsSetting _current;
        private const string RESOURCE_PATH = "StatsSettings";
        
        public List<OperatorType> operators = new()
        {
            OperatorType.Add,
            OperatorType.Subtract,
            OperatorType.MultiplyAdd,
            OperatorType.Multiply,
            OperatorType.Divide
        };

        public static StatsSetting Current
        {
            get
            {
                if (_current != null)
                    return _current;

                _current = Resources.Load<StatsSetting>(RESOURCE_PATH);
                
        
                if (_current != null) 
                    return _current;
                
                return CreateInstance<StatsSetting>();
            }
            set => _current = value;
        }
    }
}
