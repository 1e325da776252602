/*
 * Results passed to the callbacks given to ISettingsServerController.SubscribeWindowResult.
 */
namespace General.SettingsWindow.Enums
{
    public enum ESettingsServerWindowResult
    {
        OnOpen,

        OnClose,

        OnBack
    }
}
