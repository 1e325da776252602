/*
 * Carries the win flag and texts that the results view displays and colours.
 */
namespace GameCore.Game.Common.BattleResults.Data
{
    public class BattleResultsData
    {
        public bool IsWinned { get; internal set; }
        public string ResultMessage { get; internal set; }
        public string TopRankString { get; internal set; }
    }
}
