/*
 * Fills the game's window controller with one entry per EGameWindowType and then starts the window
 * state machine. Build adds a NothingWindow instance as the empty state and resolves every other
 * window from the Zenject container. Only after all eight entries are registered does it
 * initialize the state machine at NothingWindow, so the game starts with no window shown.
 */
using Engine.Extensions.WindowController.Controllers;
using Engine.Extensions.WindowController.Interfaces;
using GameCore.Game.Common.BattleResults.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Common.Map.FullScreen.Interfaces;
using GameCore.Game.Common.PlayersTable.Interfaces;
using General.Interfaces.EntitiesBuilders;
using Zenject;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    internal class WindowControllerBuilderGame: IWindowControllerBuilder
    {
        private readonly DiContainer _container;
        private readonly IWindowController<EGameWindowType> _windowController;
        
        public WindowControllerBuilderGame(DiContainer container, IWindowController<EGameWindowType> windowController)
        {
            _container = container;
            _windowController = windowController;
        }

        public void Build()
        {
            // NothingWindow is created directly instead of resolved; it is the starting state and
            // the state every close result in WindowFSMBuilderGame advances to.
            _windowController.AddWindow(EGameWindowType.NothingWindow, new NothingWindow());
            // Zenject's Resolve throws when the container has no binding for the interface, so
            // every window interface used here must be bound before Build runs.
            _windowController.AddWindow(EGameWindowType.InventoryWindow, _container.Resolve<IInventoryWindow>());
            _windowController.AddWindow(EGameWindowType.PlayersTableWindow, _container.Resolve<IPlayersTableController>());
            _windowController.AddWindow(EGameWindowType.TakeBackpackWindow, _container.Resolve<ITakeBackpackWindowController>());
            _windowController.AddWindow(EGameWindowType.BattleResultsWindow, _container.Resolve<IBattleResultsController>());
            _windowController.AddWindow(EGameWindowType.FullScreenMap, _container.Resolve<IFullScreenMap>());
            _windowController.AddWindow(EGameWindowType.SettingsGeneral, _container.Resolve<General.SettingsWindow.Interfaces.ISettingsGeneralController>());
            _windowController.AddWindow(EGameWindowType.SettingsControls, _container.Resolve<General.SettingsWindow.Interfaces.ISettingsControlsController>());
            // This runs last, after every window has been added, and sets the starting state to
            // NothingWindow.
            _container.Resolve<Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<EGameWindowType>>().Initialize(EGameWindowType.NothingWindow);
        }
    }
}
