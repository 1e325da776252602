/*
 * Collects battle-start analytics values: an auto-restart flag plus battle id, skin spawns, map
 * and mode. It returns them as a string-to-object parameter dictionary and has a Clear method.
 */
using System.Collections.Generic;
using General.AnalyticsEvents.Enums;
using General.Enums;

namespace General.AnalyticsEvents.Interfaces
{
    #region

    #endregion

    public interface IAnalyticsBattleStartController
    {
        void SetAutoRestart(bool autoRestart);

        void SetBattleValues(string battleId, string skinSpawns, EBattleFinishMap map, EGameMode gameMode);

        Dictionary<string, object> GetParameters();

        void Clear();
    }
}
