/*
 * Sets up the mode-selection window when the lobby is built. For each of three game modes it
 * passes the provider's current state to the selection controller as that mode's visibility. It
 * then gives the selection controller the start-game controller's StartGame method as its start
 * callback, so a start request from the selection window reaches the start-game controller without
 * either holding a reference to the other.
 */
using GameCore.Lobby.EntitiesBuilders.Interfaces;
using General.Enums;
using GameCore.Lobby.SelectMode.Interfaces;
using GameCore.Lobby.StartModeGame.Interfaces;
using General.GameModeProvider.Interfaces;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    //--------------------------------------------------------------------------
    public class SelectModeControllerBuilder : ISelectModeControllerBuilder
    {
        //----------------------------------------------------------------------
        private readonly ISelectModeController _selectModeController;
        private readonly IStartModeGameController _startModeGameController;
        private readonly IGameModeProvider _gameModeProvider;

        //----------------------------------------------------------------------
        public SelectModeControllerBuilder(ISelectModeController selectModeController, IStartModeGameController startModeGameController, IGameModeProvider gameModeProvider)
        {
            //------------------------------------------------------------------
            _selectModeController = selectModeController;
            _startModeGameController = startModeGameController;
            _gameModeProvider = gameModeProvider;
        }

        //----------------------------------------------------------------------
        public void Build()
        {
            //------------------------------------------------------------------
            _selectModeController.SetGameModeVisible(EGameMode.Survival, _gameModeProvider.GetGameModeState(EGameMode.Survival));
            _selectModeController.SetGameModeVisible(EGameMode.Deathmatch, _gameModeProvider.GetGameModeState(EGameMode.Deathmatch));
            _selectModeController.SetGameModeVisible(EGameMode.Polygon, _gameModeProvider.GetGameModeState(EGameMode.Polygon));
            // Passing the method group binds this particular start-game controller instance, so
            // the selection controller has no start callback until Build has run.
            _selectModeController.SetOnStartGameCallback(_startModeGameController.StartGame);
        }
    }
}
