/*
 * Immutable record of one damage hit: the skill id it is grouped under, the amount, an optional
 * subcategory, and its local creation time.
 */
using System;

namespace TALNENIX
{
    public class DamageLog
    {
        private readonly DateTime createdAt;
        public string ID { get; }
        public double DamageAmount { get; }
        public string SubCategory { get; }
        
        public DamageLog(string id, double damageAmount, string subCategory)
        {
            ID = id;
            DamageAmount = damageAmount;
            createdAt = DateTime.Now;
            SubCategory = subCategory;
        }
    }
}
