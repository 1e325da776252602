/*
 * Names the logic units of the results person view: show, close and the shot button press.
 */
namespace GameCore.Game.Common.BattleResults.Enums
{
    public enum EBattleResultsPersonLogicUnit
    {
        Show,
        Close,
        ShotButtonPress,
    }
}
