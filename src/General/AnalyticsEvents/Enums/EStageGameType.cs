/*
 * Game stage values given to the battle finish controller's SetGameStage.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum EStageGameType
    {
        Load,

        Airport,

        Flight,

        Landing,

        Game,

        GameFinish
    }
}
