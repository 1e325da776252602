/*
 * Creates a polygon bot of a given kind.
 */
using GameCore.Game.Common.Characters.Bots.Enums;

namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotFactoryPolygon
    {
        IBot CreateBot(EBotPolygonType botType);
    }
}
