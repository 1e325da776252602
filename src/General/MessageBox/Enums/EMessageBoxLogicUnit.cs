/*
 * IMessageBox implements ILogic over this enum, so these are its logic unit keys.
 */
namespace General.MessageBox.Enums
{
    /// <summary>
    ///     Юниты окна сообщений.
    /// </summary>
    public enum EMessageBoxLogicUnit
    {
        Show,

        Hide,

        ActionButtonPressed,

        CancelButtonPressed,

        SetMessageData,

        SetRequestMessageData,

        SetActionButtonState
    }
}
