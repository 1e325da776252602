/*
 * Declares a disposable builder that sets up input for the local player from an IPlayer.
 */
using GameCore.Game.Common.Characters.Player.Interfaces;
using System;

namespace GameCore.Game.Common.InputController.Interfaces
{
    public interface IInputBuilder : IDisposable
    {
        void BuildLocalPlayerInput(IPlayer player);
    }
}
