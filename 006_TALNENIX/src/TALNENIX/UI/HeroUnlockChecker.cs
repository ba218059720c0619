/*
 * On each enable, shows the rope image only when CharacterManager reports the chosen hero type as
 * not valid.
 */
using UnityEngine;
using UnityEngine.UI;
using TALNENIX.Common;
using TALNENIX.Manager;

namespace TALNENIX.UI
{
    public class HeroUnlockChecker : MonoBehaviour
    {
        public HeroType HeroTypeToCheck;
        public Image LeoRopeImage;

        private void OnEnable()
        {
            if (LeoRopeImage)
            {
                LeoRopeImage.enabled = !CharacterManager.Instance.CheckIsValidHero(HeroTypeToCheck);
            }
        }
    }
}
