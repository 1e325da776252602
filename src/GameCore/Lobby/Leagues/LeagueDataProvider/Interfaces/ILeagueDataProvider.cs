/*
 * Loads league data from a JSON asset path, returns it per league or for all leagues, and maps an
 * integer value to a league type.
 */
using GameCore.Lobby.Leagues.LeagueDataProvider.Data;
using GameCore.Lobby.Leagues.LeagueDataProvider.Enums;
using System.Collections.Generic;

namespace GameCore.Lobby.Leagues.LeagueDataProvider.Interfaces
{
    public interface ILeagueDataProvider
    {
        void LoadData(string jsonAssetPath);
        LeagueData GetLeagueData(ELeagueType leagueType);
        ELeagueType GetLeagueTypeFromValue(int value);
        IEnumerable<LeagueData> GetAllLeaguesData();
    }
}
