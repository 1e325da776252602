/*
 * Logic unit keys for ISettingsServerController, including attaching region rows and selecting a
 * region.
 */
namespace General.SettingsWindow.Enums
{
    public enum ESettingsServerLogicUnit
    {
        Open,

        Close,

        OpenButtonPressed,

        BackButtonPressed,

        CloseButtonPressed,

        AttachRegionRow,

        SelectRegion
    }
}
