/*
 * Identifies lobby windows. MainMenu is value zero and the default, and ELobbyWindowsLogicUnit
 * carries these values for selecting, opening and closing windows.
 */
namespace GameCore.Lobby.Enums
{
    public enum ELobbyWindowType
    {
        MainMenu,
        SearchGame,
        RoomCreatorWindow,
        RoomSelectorWindow,
        ShopBank,
        ShopSkins,
        General,
        SelectMode,
        PurchaseInProgress,
        ItemAwardWindow,
        RankWindow,
        SettingsGeneral,
        SettingsServer,
        SettingsLanguage,
        SettingsControlls,
        SettingsViewFilter
    }
}
