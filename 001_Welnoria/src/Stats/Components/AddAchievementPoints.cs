/*
 * Component that adds its configured point amount to one achievement when AddPoints is called, for
 * example from a UI event.
 */
using Welnoria.Attributes;
using UnityEngine;

namespace Welnoria.Stats.Components
{
    public class AddAchievementPoints : MonoBehaviour
    {
        public DataLibrary data;
        public StatsAchievement achievement;
        public int points;

        public void AddPoints()
        {
            achievement.AddPoints(points);
        }
    }
}
