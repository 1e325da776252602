/*
 * Results passed to the callbacks given to ISettingsLanguageController.SubscribeWindowResult.
 */
namespace General.SettingsWindow.Enums
{
    public enum ESettingsLanguageWindowResult
    {
        OnOpen,

        OnClose,

        OnBack
    }
}
