/*
 * Creates a local bot, or a remote one with a given id, for a game mode.
 */
using General.Enums;

namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotFactory
    {
        IBot CreateLocalBot(EGameMode gameMode);
        IBot CreateRemoteBot(int id, EGameMode gameMode);
    }
}
