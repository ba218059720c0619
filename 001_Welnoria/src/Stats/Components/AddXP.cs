/*
 * Component that gives its configured XP amount to one progression asset when AddPoints is called.
 */
using Welnoria.Attributes;
using UnityEngine;

namespace Welnoria.Stats.Components
{
    public class AddXP : MonoBehaviour
    {
        public DataLibrary data;

        public StatsProgression playerProgression;
        public int xpPoints;

        public void AddPoints()
        {
            playerProgression.AddXP(xpPoints);
        }
    }
}
