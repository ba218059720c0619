/*
 * Shows a skill enhancement result: SetData hands the data to the SkillUnlockInfo view, and Open
 * fires the animator's "Open" trigger after the base open when an animator is set.
 */
using UnityEngine;

namespace TALNENIX.UI
{
    using TALNENIX.Model;
    using R3;
    using UnityEngine;

    public class SkillEnhanceResultPopup : BasePopup
    {
        [SerializeField] private SkillUnlockInfo _info;
        [SerializeField] private Animator _animator;

        public SkillUnlockInfo Info => _info;

        public void SetData(SkillUnlockData data)
        {
            _info.SetUp(data);
        }

        public override void Open()
        {
            base.Open();

            if (_animator != null)
            {
                _animator.SetTrigger("Open");
            }
        }
    }

}
