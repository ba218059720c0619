/*
 * Skill book drop: any player picker, whatever its health, makes HeroManager open the new-skill
 * popup.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class PickableSkillBook : PickableDrop
    {
        public override bool Pick(Character picker)
        {
            if (picker == null) return false;
            if (picker.CharacterType != Character.CharacterTypes.Player) return false;
            MMSingleton<HeroManager>.Instance.OpenNewSkillPopup();

            return true;
        }
    }
}
