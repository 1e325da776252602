/*
 * Wires two main menu buttons to lobby actions. Start Game reads the enabled game modes at click
 * time and either starts the only one directly or opens the mode selection window. Bank opens the
 * bank shop window.
 */
using Engine.Extensions.WindowFSM.Interfaces;
using GameCore.Lobby.EntitiesBuilders.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.MainMenu.Enums;
using GameCore.Lobby.MainMenu.Interfaces;
using GameCore.Lobby.StartModeGame.Interfaces;
using General.GameModeProvider.Interfaces;
using System.Linq;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    public class MainMenuControllerBuilder: IMainMenuControllerBuilder
    {
        private readonly IMainMenuController _mainMenuController;
        private readonly IStartModeGameController _startModeGameController;
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IGameModeProvider _gameModeProvide;

        public MainMenuControllerBuilder(IMainMenuController mainMenuController,
                                         IWindowFSM<ELobbyWindowType> windowFsm,
                                         IGameModeProvider gameModeProvider,
                                         IStartModeGameController startModeGameController)
        {
            _mainMenuController = mainMenuController;
            _startModeGameController = startModeGameController;
            _windowFsm = windowFsm;
            _gameModeProvide = gameModeProvider;
        }
        public void Build()
        {
            _mainMenuController.SubscribeButtons(EMainMenuButton.StartGame, () => {
                // The modes are read on each click rather than once in Build, so changes between
                // clicks take effect.
                var modes = _gameModeProvide.GetAllEnableMode();

                // Exactly one mode starts it at once; zero or several modes both open SelectMode,
                // e.g. two enabled modes show the selection window.
                if (modes.Count() == 1)
                {
                    _startModeGameController.StartGame(modes.FirstOrDefault());
                }
                else
                {
                    _windowFsm.Advance(ELobbyWindowType.SelectMode);
                }
            });

            _mainMenuController.SubscribeButtons(EMainMenuButton.Bank, () => _windowFsm.Advance(ELobbyWindowType.ShopBank));
        }
    }
}
