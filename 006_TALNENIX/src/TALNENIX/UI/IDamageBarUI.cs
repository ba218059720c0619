/*
 * Damage bar contract: exposes its GameObject, sets up from a DamageLogWrapper, and updates by
 * index and percentage.
 */
using TALNENIX.Manager;

namespace TALNENIX.UI
{
    public interface IDamageBarUI
    {
        UnityEngine.GameObject GameObject { get; }

        void SetUp(DamageLogWrapper wrapper);
        void UpdateBar(DamageLogWrapper wrapper, int index, float percentage);
    }
}
