/*
 * Logic unit keys for ISettingsLanguageController, including the language button press and
 * language selection.
 */
namespace General.SettingsWindow.Enums
{
    public enum ESettingsLanguageLogicUnit
    {
        Open,

        Close,

        OpenButtonPressed,

        CloseButtonPressed,

        BackButtonPressed,

        LanguageButtonPressed,

        SelectLanguage
    }
}
