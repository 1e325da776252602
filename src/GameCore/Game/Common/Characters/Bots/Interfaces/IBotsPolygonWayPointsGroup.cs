/*
 * Declares a waypoint bot group with an alive count, its bots, and a pair of spawn points for each
 * bot.
 */
using System.Collections.Generic;

namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotsPolygonWayPointsGroup
    {
        int BotsAliveCount { get; }

        IList<IBot> GetBotsInGroup();
        KeyValuePair<SpawnPointInfo, SpawnPointInfo> GetPointForBot(IBot bot);
    }
}
