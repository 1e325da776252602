/*
 * Contract with one method that starts a game in a given EGameMode.
 */
using General.Enums;

namespace GameCore.Lobby.StartModeGame.Interfaces
{
    public interface IStartModeGameController
    {
        void StartGame(EGameMode gameMode);
    }
}
