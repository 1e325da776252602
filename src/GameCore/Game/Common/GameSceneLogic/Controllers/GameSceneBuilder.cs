/*
 * Resolves the scene services from the container and wires the scene exit. When IGameSceneLogic
 * raises OnExit, it switches the window state machine to NothingWindow, disposes the round
 * controller, hides the HUD root and unlocks the cursor.
 */
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.GameSceneLogic.Interfaces;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Common.Enums;
using Engine.Extensions.WindowFSM.Interfaces;
using Zenject;

namespace GameCore.Game.Common.GameSceneLogic.Controllers
{
    public class GameSceneBuilder : IGameSceneBuilder
    {
        private readonly DiContainer _container;

        public GameSceneBuilder(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// The services are resolved once here, and the lambda captures those instances.
        /// </summary>
        public void Build()
        {
            var hudController = _container.Resolve<IHudController>();
            var inputController = _container.Resolve<IInputController>();
            var gameRoundController = _container.Resolve<IGameRoundController>();
            var gameSceneLogic = _container.Resolve<IGameSceneLogic>();
            var windowFSM = _container.Resolve<IWindowFSM<EGameWindowType>>();

            // The window switch runs first and the cursor unlock last; this handler fires at most
            // once because ExitGame clears OnExit after invoking it.
            gameSceneLogic.OnExit += () =>
            {
                windowFSM.Advance(EGameWindowType.NothingWindow);
                gameRoundController.Dispose();
                hudController.DeactivateHudRoot();
                inputController.SetCursorLockState(false);
            };
        }
    }
}
