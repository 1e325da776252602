/*
 * Language choices; English is 0 and Russian is 1 by declaration order.
 */
namespace General.SettingsWindow.Enums
{
    public enum ELanguageType
    {
        English,
        Russian
    }
}
