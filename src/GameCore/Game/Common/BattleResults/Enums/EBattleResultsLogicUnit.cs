/*
 * Names the logic units of the battle results window: show and hide, the kills, reward and danger
 * texts, the reward window, button presses, reward button state and the player skin image.
 */
namespace GameCore.Game.Common.BattleResults.Enums
{
    public enum EBattleResultsLogicUnit
    {
        Show,
        Hide,
        SetKillsText,
        SetRewardText,
        SetDangerSectionState,
        SetDangerRewardText,
        SetTotalDangerText,
        OkButtonPress,
        OpenRewardWindow,
        CloseRewardWindow,
        RewardButtonPress,
        TakeDoubleRewardButtonPress,
        SetRewardButtonState,
        SetPlayerSkinImage,
        CloseButtonPress,
    }
}
