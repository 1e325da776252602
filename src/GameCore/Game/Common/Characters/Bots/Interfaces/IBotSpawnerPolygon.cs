/*
 * Declares polygon bot spawning, with configure-respawn and spawn methods for each kind: single
 * standing bots, single area bots and whole waypoint bot groups.
 */
namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotSpawnerPolygon
    {
        void ConfigureStandBotRespawn(IBot bot);
        void ConfigureAreaBotRespawn(IBot bot);
        void ConfigureWayBotsGroupRespawn(IBotsPolygonWayPointsGroup botsWayPointsGroup);

        void SpawnStandBot(IBot bot);
        void SpawnAreaBot(IBot bot);
        void SpawnWayBotsGroup(IBotsPolygonWayPointsGroup wayPointsGroup);
    }
}
