/*
 * A reusable confirm and cancel dialog that SetUp configures before each use. SetUp fills in the
 * texts that are not empty, makes new confirm and cancel subjects, wires each button's clicks to
 * them and chooses which button is focused first. Pressing a button marks the action as taken,
 * closes the dialog and then runs that button's callback. Closing the dialog any other way runs
 * the cancel callback from Close, so a dismissal counts as a cancel.
 */
#nullable disable
using System;
using TALNENIX.Manager;
using Cysharp.Threading.Tasks;
using R3;
using R3.Triggers;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class CommonConfirmPopup : BasePopup
    {
        public Text TitleText, DescText;
        public Button ConfirmButton, CancelButton;

        private Subject<Unit> _onConfirm = new Subject<Unit>();
        private Subject<Unit> _onCancel = new Subject<Unit>();
        private Action _onCancelAction;
        private bool _actionTaken = false;
        private IDisposable _confirmClick, _cancelClick;

        public void SetUp(string title = "", string desc = "", string confirmText = "", string cancelText = "",
            Action onConfirm = null, Action onCancel = null, bool isSelectConfirm = true, bool isOnlyConfirm = false)
        {
            // Reset so that Close treats this setup as having no choice until a button is pressed.
            _actionTaken = false;
            // Kept for Close, which runs it when the dialog closes without a button press.
            _onCancelAction = onCancel;
            
            // An empty argument leaves the earlier text in place, so text from a previous SetUp
            // can carry over.
            if(!string.IsNullOrEmpty(title))
                TitleText.text = title;
            
            if(!string.IsNullOrEmpty(desc))
                DescText.text = desc;
            
            if(!string.IsNullOrEmpty(confirmText))
                ConfirmButton.GetComponentInChildren<Text>(true).text = confirmText;
            
            if(!string.IsNullOrEmpty(cancelText))
                CancelButton.GetComponentInChildren<Text>(true).text = cancelText;
            
            // A fresh subject per SetUp together with Take(1) means each setup's choice runs at
            // most once; a button without a callback still closes the dialog. The dialog closes
            // before the callback, so a callback that opens the next dialog keeps it open.
            _onConfirm = new Subject<Unit>();
            _onConfirm.Take(1).Subscribe(_ =>
            {
                _actionTaken = true;
                Close();
                onConfirm?.Invoke();
            }).AddTo(this);

            _onCancel = new Subject<Unit>();
            _onCancel.Take(1).Subscribe(_ =>
            {
                _actionTaken = true;
                Close();
                onCancel?.Invoke();
            }).AddTo(this);

            
            if (ConfirmButton)
            {   
                if(isSelectConfirm)
                {
                    EventSystemSelecterManager.Instance.Select(ConfirmButton.gameObject);
                }

                // _onConfirm is never null, so this always shows the button.
                ConfirmButton.gameObject.SetActive(_onConfirm != null);
                
                
                // ThrottleFirst ignores repeated clicks within 1 second. Each SetUp replaces the
                // button's one subscription, so a click reaches only the dialog it was made on.
                _confirmClick?.Dispose();
                _confirmClick = ConfirmButton.onClick.AsObservable()
                    .ThrottleFirst(TimeSpan.FromSeconds(1))
                    .Subscribe(_ => _onConfirm.OnNext(Unit.Default))
                    .AddTo(this);
            }

            if (CancelButton)
            {
                if (isOnlyConfirm)
                {
                    // The cancel button is hidden and focus goes to confirm whatever
                    // isSelectConfirm says.
                    CancelButton.gameObject.SetActive(false);
                    EventSystemSelecterManager.Instance.Select(ConfirmButton.gameObject);
                }
                else 
                {
                    // _onCancel is never null here, so the cancel button is shown whenever
                    // isOnlyConfirm is false.
                    CancelButton.gameObject.SetActive(_onCancel != null);
                
                    _cancelClick?.Dispose();
                    _cancelClick = CancelButton.onClick.AsObservable()
                        .ThrottleFirst(TimeSpan.FromSeconds(1))
                        .Subscribe(_ => _onCancel.OnNext(Unit.Default))
                        .AddTo(this);

                    // Cancel takes the focus only when it is shown and isSelectConfirm is false.
                    if (!isSelectConfirm)
                    {
                        EventSystemSelecterManager.Instance.Select(CancelButton.gameObject);
                    }
                }
               
            }
        }
        
        /// <summary>
        /// The _currentlyOpen check makes a second Close do nothing. When no button set
        /// _actionTaken, the stored cancel callback runs before the base close; after a button
        /// press it is skipped, because that button's subscription runs its own callback.
        /// </summary>
        public override void Close()
        {
            if (!_currentlyOpen)
            {
                return;
            }
            if (!_actionTaken)
            {
                _onCancelAction?.Invoke();
            }
            base.Close();
        }
       
    }
}
