/*
 * Substitutes an empty Players list for a null one before deferring to the base character pause
 * toggle.
 */
using System.Collections.Generic;
using MoreMountains.TopDownEngine;

namespace Dradaria.Extensions.Wrappers
{
    /// <summary>
    /// Level Manager Wrapper that extends LevelManager functionality
    /// </summary>
    public class LevelManagerWrapper : LevelManager
    {
        public override void ToggleCharacterPause()
        {
            // Without this, the base toggle would receive a null list. With the empty list it sees
            // no characters.
            if (Players == null)
            {
                Players = new List<Character>();
            }

            base.ToggleCharacterPause();
        }
    }
}
