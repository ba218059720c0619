/*
 * Turns a hero level into the experience threshold for reaching it by sampling an authored curve
 * and scaling by MaxXP, and uses that threshold to decide whether a hero may advance one more
 * level.
 */
using UnityEngine;

namespace TALNENIX.Model
{
    [CreateAssetMenu(fileName = "HeroEXPConfig", menuName = "TALNENIX/Data/HeroEXPConfig", order = 1)]
    public class EXPConfigSO : ScriptableObject
    {
        [SerializeField] private long maxXP;
        [SerializeField] private int maxLevel;

        public long MaxXP => maxXP;
        public int MaxLevel => maxLevel;

        [SerializeField] private AnimationCurve progressionCurve = new();

        public AnimationCurve ProgressionCurve => progressionCurve;

        public double CalculateExpCurve(int level)
        {
            int maxLevel = MaxLevel;
            long maxEXP = MaxXP;
            AnimationCurve curve = ProgressionCurve;

            // This simplifies to level / maxLevel, so with maxLevel 50 and level 25 the curve is
            // sampled at 0.5; the sampled value is then multiplied by MaxXP and floored.
            float evalT = 1f / maxLevel * (level - maxLevel) + 1;

            float evalValue = curve.Evaluate(evalT);

            double desiredExp = Mathf.Floor(maxEXP * evalValue);

            return desiredExp;
        }

        public double GetNextLevelXP(int currentLevel)
        {
            return CalculateExpCurve(currentLevel + 1);
        }

        public bool CanLevelUp(int currentXP, int currentLevel)
        {
            if (currentLevel >= MaxLevel)
                return false;

            double nextLevelXP = GetNextLevelXP(currentLevel);
            return currentXP >= nextLevelXP;
        }
    }
}
