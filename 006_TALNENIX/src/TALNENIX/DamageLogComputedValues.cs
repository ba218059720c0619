/*
 * Running totals for a group of damage logs: sum, damage per second and hit count.
 */
namespace TALNENIX
{
    public class DamageLogComputedValues
    {
        public double TotalDamage { get; set; }
        public double DamagePerSecond { get; set; }
        public int Count { get; set; }
    }
}
