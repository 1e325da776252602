/*
 * Logic unit keys for ISettingsViewFilterController; here the button events come before open and
 * close.
 */
namespace General.SettingsWindow.Enums
{
    public enum ESettingsViewFilterLogicUnit
    {
        OnOpenButtonPress,

        OnCloseButtonPress,

        OnBackButtonPress,

        Open,

        Close,

        AttachView
    }
}
