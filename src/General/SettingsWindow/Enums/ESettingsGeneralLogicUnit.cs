/*
 * Logic unit keys for ISettingsGeneralController: window open and close, button presses, volume
 * changes, nickname editing and quality level setting.
 */
namespace General.SettingsWindow.Enums
{
    public enum ESettingsGeneralLogicUnit
    {
        Open,
        Close,

        OpenButtonPressed,

        CloseButtonPressed,

        ChangeNicknamePressed,

        ChangeSoundsVolume,

        ChangeMusicVolume,

        SetNicknameInputText,

        SetNicknameErrorText,

        SetFocusInputField,

        EndEditNickname,

        SetQualityLevel,

        SetQualityLevelMax,

        OnChangeQuality
    }
}
