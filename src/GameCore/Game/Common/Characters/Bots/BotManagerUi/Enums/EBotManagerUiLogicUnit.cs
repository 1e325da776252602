/*
 * Names the logic units of the bot manager UI: adding and removing bots, bot count, button states
 * and translation.
 */
namespace GameCore.Game.Common.Characters.Bots.BotManagerUi.Enums
{
    public enum EBotManagerUiLogicUnit
    {
        AddBot,
        RemoveBot,
        RemoveAllBots,
        SetNumberOfBots,
        SetButtonsActiveState,
        SetTranslator,
        Retranslate,
    }
}
