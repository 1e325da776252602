/*
 * Builds a bot for deathmatch (with a local flag), for survival, or for the polygon with a skin
 * name.
 */
namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotBuilder
    {
        void BuildDetmatchBot(IBot bot, bool isLocal);
        void BuildSurvivalBot(IBot bot);
        void BuildPolygonBot(IBot bot, string skinName);
    }
}
