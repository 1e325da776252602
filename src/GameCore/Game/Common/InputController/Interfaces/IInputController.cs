/*
 * Declares the input controller, keyed by EInputLogicUnit for ILogic and disposable. Callers
 * register callbacks per EInputEvents member and a bool listener for lock changes. Cursor lock and
 * input lock are set separately.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.InputController.Enums;
using System;
using UnityEngine;

namespace GameCore.Game.Common.InputController.Interfaces
{
    public interface IInputController : ILogic<EInputLogicUnit>, IDisposable
    {
        /// <summary>
        /// Sensetive is spelled this way throughout the contract, and SetSensetive is its only
        /// setter here.
        /// </summary>
        float Sensetive { get; }

        void SetCursorLockState(bool isLocked);
        void SetInputLockState(bool isLocked);
        void SetSensetive(float sensetive);
        void ResetControlls();

        void SubscribeChangeLockState(Action<bool> changeLockStateAction);
        void SubscribeButtons(EInputEvents inputEvent, Action callback);
        void SubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback);

        /// <summary>
        /// Each UnSubscribe call takes the same event and delegate as its Subscribe counterpart,
        /// and UnSubscribeAll removes all registrations in one call.
        /// </summary>
        void UnSubscribeChangeLockState(Action<bool> changeLockStateAction);
        void UnSubscribeButtons(EInputEvents inputEvent, Action callback);
        void UnSubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback);
        void UnSubscribeAll();
    }
}
