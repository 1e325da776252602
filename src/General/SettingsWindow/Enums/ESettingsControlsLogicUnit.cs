/*
 * Logic unit keys for ISettingsControlsController, covering show and close, button presses and
 * layout selection.
 */
namespace General.SettingsWindow.Enums
{
    public enum ESettingsControlsLogicUnit
    {
        Show,
        
        Close,

        OpenButtonPressed,
        BackButtonPressed,

        CloseButtonPressed,

        DefaultLayoutButtonPressed,
        AlternateLayoutButtonPressed,

        SelectButton
    }
}
