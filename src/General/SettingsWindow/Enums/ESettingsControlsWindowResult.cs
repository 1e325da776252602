/*
 * Results passed to the callbacks given to ISettingsControlsController.SubscribeWindowResult.
 */
namespace General.SettingsWindow.Enums
{
    public enum ESettingsControlsWindowResult
    {
        OnOpen,
        OnClose,
        OnBack
    }
}
