/*
 * Results passed to ISettingsGeneralController.SubscribeWindowResult callbacks; unlike the other
 * settings windows, it has no back result.
 */
namespace General.SettingsWindow.Enums
{
    public enum ESettingsGeneralWindowResult
    {
        OnOpen,

        OnClose
    }
}
