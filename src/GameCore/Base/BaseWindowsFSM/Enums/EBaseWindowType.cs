/*
 * Keys for the base UI windows, from the main menu through the settings pages, inventory, shop
 * tabs and dialogues.
 */
namespace GameCore.Base.BaseWindowsFSM.Enums
{
    public enum EBaseWindowType
    {
        MainMenu,
        General,
        SettingsGeneral,
        SettingsControls,
        SettingsServer,
        SettingsLanguage,
        SettingsViewFilter,
        InventoryWindow,
        ShopBank,
        ShopSkins,
        Dialogues
    }
}
