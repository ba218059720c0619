/*
 * Contract for scaling an agent's movement by a multiplier over a given duration.
 */
namespace Dradaria.Extensions
{
    public interface IMovementAgent
    {
        void ApplyMovementMultiplier(float multiplier, float duration);
    }
}
