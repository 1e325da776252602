/*
 * Holds the values for the "battle_start" event between SetBattleValues/SetAutoRestart and
 * GetParameters. The map and game mode are stored as their enum names, so they are logged as
 * strings. GetParameters builds a new dictionary on each call, and Clear restores the null/false
 * defaults.
 */
using System.Collections.Generic;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using GameCore.Game.Common.GameRound.Enums;
using General.Enums;
using JetBrains.Annotations;

namespace General.AnalyticsEvents.Implementations
{
    [UsedImplicitly]
    public class AnalyticsBattleStartController : IAnalyticsBattleStartController
    {
        private bool _autoRestart;
        private string _battleId;
        private string _skinSpawns;
        private string _map;
        private string _gameMode;
        
        public void SetAutoRestart(bool autoRestart)
        {
            _autoRestart = autoRestart;
        }

        public void SetBattleValues(string battleId, string skinSpawns, EBattleFinishMap map, EGameMode gameMode)
        {
            _battleId = battleId;
            _skinSpawns = skinSpawns;
            // The enum is converted to its name here, so GetParameters never calls ToString on it;
            // after Clear the value is null.
            _map = map.ToString();
            _gameMode = gameMode.ToString();
        }
        
        public Dictionary<string, object> GetParameters()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                {"battle_id", _battleId},
                {"skin_spawns", _skinSpawns},
                {"map", _map},
                {"current_mode", _gameMode},
                {"auto", _autoRestart},
            };

            return parameters;
        }

        public void Clear()
        {
            _autoRestart = false;
            _battleId = null;
            _skinSpawns = null;
            _map = null;
            _gameMode = null;
        }
    }
}
