/*
 * Tech-tree resource drop: a living player picker has its stacked Amount of itemToPick created in
 * both the hero and the game data libraries, and the static OnPicked callback receives the
 * resource and the count.
 */
using TALNENIX.Common;
using TALNENIX.Creators;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using Welnoria;
using Welnoria.Techtree;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class PickableResource : PickableStackableDrop
    {
        /// <summary>
        /// Static, so its subscribers hear pickups from every instance.
        /// </summary>
        public static System.Action<TechtreeResources, int> OnPicked;
        public TechtreeResources itemToPick;

        public override bool Pick(Character picker)
        {
            if (picker == null) return false;
            if (picker.CharacterType != Character.CharacterTypes.Player) return false;
            DataLibrary heroLibrary =
                MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.Hero);
            DataLibrary talnenixLibrary = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);

            if (picker.CharacterHealth.CurrentHealth > 0)
            {
                // The int cast drops the fraction: 2.9 grants 2, and an amount below 1 grants 0.
                TechtreeResourcesCreator.Create((int)Amount, itemToPick, heroLibrary);
                TechtreeResourcesCreator.Create((int)Amount, itemToPick, talnenixLibrary);
                OnPicked?.Invoke(itemToPick, (int)Amount);

                return true;
            }

            return false;
        }
    }
}
