/*
 * Ten stat kinds, from Health at 0 to MagneticDistance at 9.
 */
namespace TALNENIX.Common
{
    public enum StatTypes
    {
        Health, Armour, AttackPower, CriticalRate, CriticalMultiplier, AbilityHaste, MovementSpeed, HealthRecoveryRateBonus,
        DropRate, MagneticDistance
    }
}
