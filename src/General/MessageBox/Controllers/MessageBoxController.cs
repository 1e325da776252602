/*
 * Logic for a modal message box driven through a binder. ShowMessage opens a notice with one
 * button and ShowRequestMessage opens a question with two; button presses from the view close the
 * box and report back. Only the callback for the mode shown last is kept.
 */
using System;
using Engine.LBV.Interfaces;
using General.MessageBox.Data;
using General.MessageBox.Enums;
using General.MessageBox.Interfaces;

namespace General.MessageBox.Controllers
{
    public class MessageBoxController : IMessageBox
    {
        private IBinder<EMessageBoxLogicUnit> _binder;

        private Action _onClose;
        private Action<bool> _onRequestClose;

        public void BinderInitialize(IBinder<EMessageBoxLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EMessageBoxLogicUnit.ActionButtonPressed, OnActionButtonPressed);
            _binder.AddListenerObject(EMessageBoxLogicUnit.CancelButtonPressed, OnCancelButtonPressed);
        }

        public void ShowMessage(string caption, string message, Action onClose, string cancelButtonText)
        {
            _onClose = onClose;
            _onRequestClose = null;

            _binder.InvokeEvent(EMessageBoxLogicUnit.SetMessageData, new MessageBoxData
            {
                Caption = caption,
                Message = message,
                CancelButtonText = cancelButtonText
            });
            // False hides the action button for plain notices; ShowRequestMessage sends true.
            _binder.InvokeEvent(EMessageBoxLogicUnit.SetActionButtonState, false);
            _binder.InvokeEvent(EMessageBoxLogicUnit.Show);
        }

        public void ShowRequestMessage(string caption, string message, Action<bool> onClose, string actionButtonText, string cancelButtonText)
        {
            _onClose = null;
            _onRequestClose = onClose;

            _binder.InvokeEvent(EMessageBoxLogicUnit.SetRequestMessageData, new MessageBoxData
            {
                Caption = caption,
                Message = message,
                ActionButtonText = actionButtonText,
                CancelButtonText = cancelButtonText
            });
            _binder.InvokeEvent(EMessageBoxLogicUnit.SetActionButtonState, true);
            _binder.InvokeEvent(EMessageBoxLogicUnit.Show);
        }

        /// <summary>
        /// Both callbacks are cleared before hiding, so calling Close directly reports nothing to
        /// the caller.
        /// </summary>
        public void Close()
        {
            _onClose = null;
            _onRequestClose = null;
            _binder.InvokeEvent(EMessageBoxLogicUnit.Hide);
        }

        private void OnActionButtonPressed(object someObject)
        {
            // The callback is copied before Close clears it and called after the box is hidden, so
            // it can open a new message without that message being wiped.
            var onRequestClose = _onRequestClose;
            Close();
            onRequestClose?.Invoke(true);
        }

        private void OnCancelButtonPressed(object someObject)
        {
            // Cancel reports to whichever callback is set: a plain message gets onClose, and a
            // request gets false.
            var onClose = _onClose;
            var onRequestClose = _onRequestClose;
            Close();
            onClose?.Invoke();
            onRequestClose?.Invoke(false);
        }
    }
}
