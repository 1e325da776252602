/*
 * Rebinds input for a player during an airdrop. It first drops every existing subscription, then
 * forwards the movement and aim axes straight to the avatar and camera controllers and maps Esc to
 * the general settings window. No jump, shooting, weapon or inventory input is bound here.
 */
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.InputController.Enums;
using GameCore.Game.Common.InputController.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.InputController.Controllers
{
    public class AirdropInputBuilder : IInputBuilder
    {
        private readonly IInputController _inputController;
        private readonly Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<EGameWindowType> _windowFsm;

        public AirdropInputBuilder(
            IInputController inputController,
            Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<EGameWindowType> windowFsm)
        {
            _inputController = inputController;
            _windowFsm = windowFsm;
        }

        public void BuildLocalPlayerInput(IPlayer player)
        {
            // Clearing first stops handlers from an earlier builder from firing alongside these.
            _inputController.UnSubscribeAll();

            _inputController.SubscribeAxis(EInputEvents.MoveAxis, player.AvatarsContainer.AvatarController.InputMoveAxis);
            _inputController.SubscribeAxis(EInputEvents.AimAxis, player.AvatarsContainer.AvatarController.InputAimAxis);
            // The aim axis has two listeners, one turning the avatar and one aiming the camera.
            _inputController.SubscribeAxis(EInputEvents.AimAxis, player.AvatarsContainer.AvatarCameraController.SetAimDirection);
            
            _inputController.SubscribeButtons(EInputEvents.EscButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.SettingsGeneral);
            });
        }

        /// <summary>
        /// Holds no subscriptions of its own to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
