using System;
using General.MessageBox.Enums;
using Engine.LBV.Interfaces;

namespace General.MessageBox.Interfaces
{
    #region

    #endregion

    /// <summary>
    /// Two show modes: ShowMessage has one cancel button and a plain Action, while
    /// ShowRequestMessage adds an action button and reports the choice through Action&lt;bool&gt;.
    /// Both are driven through EMessageBoxLogicUnit, and SetActionButtonState is among those units.
    /// </summary>
    public interface IMessageBox : ILogic<EMessageBoxLogicUnit>
    {
        /// <summary>
        ///     Show prepared message with specified callback.
        /// </summary>
        /// <param name="caption">Header of message.</param>
        /// <param name="message">Message data.</param>
        /// <param name="onClose">Callback on close.</param>
        /// <param name="cancelButtonText">Button text.</param>
        void ShowMessage(string caption, string message, Action onClose, string cancelButtonText);

        /// <summary>
        /// Request simple message with specified callback (use this method if you need to know pressed button).
        /// </summary>
        /// <param name="caption">Header of message.</param>
        /// <param name="message">Message data.</param>
        /// <param name="onClose">Callback on close.</param>
        /// <param name="actionButtonText">Action button text.</param>
        /// <param name="cancelButtonText">Cancel button text.</param>
        void ShowRequestMessage(string caption, string message, Action<bool> onClose, string actionButtonText, string cancelButtonText);

        /// <summary>
        ///     Close message.
        /// </summary>
        void Close();
    }
}
