/*
 * Power-up drop that only a living HeroActor can take: it adds one to the hero's goldFishPower
 * counter and, when powerUpItemData is assigned, raises OnPicked with it.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using Welnoria;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class PickablePowerUp : PickableDrop
    {
        public DataLibrary dataLibrary;
        public CounterVariable powerUpItemData;
        public static event System.Action<DataObject> OnPicked;

        public override bool Pick(Character picker)
        {
            if (picker == null) return false;

            var heroActor = picker as HeroActor;
            // Any Character that is not a HeroActor is refused whatever its CharacterType, whereas
            // the other drops check for Player.
            if (heroActor is null) return false;
            if (heroActor.CharacterHealth.CurrentHealth > 0)
            {
                heroActor.goldFishPower.AddCount(1);
                // The counter goes up even without powerUpItemData; only the event is skipped.
                if (powerUpItemData != null)
                {
                    OnPicked?.Invoke(powerUpItemData);
                }

                return true;
            }
            else
                return false;
        }
    }
}
