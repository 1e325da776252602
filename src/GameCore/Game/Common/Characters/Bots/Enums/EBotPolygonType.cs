/*
 * Names the polygon bot kinds: standing, area and waypoint bots, used by the polygon bot factory.
 */
namespace GameCore.Game.Common.Characters.Bots.Enums
{
    public enum EBotPolygonType
    {
        StandBot,
        AreaBot,
        WayBot,
    }
}
