/*
 * Results passed to the callbacks given to ISettingsViewFilterController.SubscribeWindowResult.
 */
namespace General.SettingsWindow.Enums
{
    public enum ESettingsViewFilterWindowResult
    {
        OnOpen,

        OnClose,

        OnBack
    }
}
