/*
 * A popup for a contract result that fires the Animator's Open trigger after the base open, but
 * only when an Animator is assigned. The serialized contract info is exposed read-only through
 * Info.
 */
#nullable disable
using TALNENIX.Model;
using R3;
using R3.Triggers;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace TALNENIX.UI
{
    public class ContractResultPopup : BasePopup
    {
        [SerializeField] private ContractInfo _info;
        public  ContractInfo                  Info => _info;

        [SerializeField] private LocalizeStringEvent _titleText;
        
        [SerializeField] private Animator _animator; // AnimatorController 강제 실행

        public override void Open()
        {
            base.Open();
            
            if (_animator != null)
            {
                // The trigger is set after base.Open, once the GameObject is active.
                _animator.SetTrigger("Open");
            }
        }
    }
}
