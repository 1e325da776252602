/*
 * Routes raw input from a binder to game code that subscribes per input event. BinderInitialize
 * maps each press logic unit to an EInputEvents button and forwards the move and aim vectors.
 * Callers register callbacks through the Subscribe methods. Button and axis dispatch is dropped
 * while the input lock is set. Cursor locking and control reset are sent back out through the
 * binder, so BinderInitialize must run before SetCursorLockState or ResetControlls, because both
 * use _binder directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.InputController.Enums;
using UnityEngine;

namespace GameCore.Game.Common.InputController.Controllers
{
    public class InputController : Interfaces.IInputController
    {
        public const float MultiplyValueAimForEditor = 10;
        /// <summary>
        /// Lock-state listeners, each held once thanks to the Contains check in
        /// SubscribeChangeLockState.
        /// </summary>
        private readonly IList<Action<bool>> _subscribersLockState;
        /// <summary>
        /// A list exists only for events subscribed at least once. UnSubscribeButtons never removes
        /// the key, so a list can stay behind empty.
        /// </summary>
        private readonly IDictionary<EInputEvents, List<Action>> _subscribersButtons;
        /// <summary>
        /// Same layout as the button map, but for Vector2 axis callbacks.
        /// </summary>
        private readonly IDictionary<EInputEvents, List<Action<Vector2>>> _subscribersAxises;

        private IBinder<EInputLogicUnit> _binder;
        /// <summary>
        /// Starts true but is not pushed to the binder until SetCursorLockState is first called.
        /// </summary>
        private bool _lockCursorCurrentState;
        /// <summary>
        /// While true, InvokeButtonPress and InvokeAxisChange return early, so presses and axis
        /// values are discarded, not queued.
        /// </summary>
        private bool _lockInputCurrentState;

        /// <summary>
        /// With the default 0.3, a raw aim delta of (2, -1) reaches aim subscribers as (0.6, -0.3).
        /// </summary>
        public InputController(float aimSensitive = 0.3f)
        {
            Sensetive = aimSensitive;
            _subscribersLockState = new List<Action<bool>>();
            _subscribersButtons = new Dictionary<EInputEvents, List<Action>>();
            _subscribersAxises = new Dictionary<EInputEvents, List<Action<Vector2>>>();

            _lockCursorCurrentState = true;
            _lockInputCurrentState = false;
        }

        #region Interface's Implementations

        public float Sensetive { get; private set; }

        public void BinderInitialize(IBinder<EInputLogicUnit> binder)
        {
            _binder = binder;
            // Every listener ignores the binder payload; only which logic unit fired matters.
            _binder.AddListenerObject(EInputLogicUnit.PressJumpButton,
                _ => InvokeButtonPress(EInputEvents.JumpButton));
            _binder.AddListenerObject(EInputLogicUnit.PressShotButton,
                _ => InvokeButtonPress(EInputEvents.ShotButton));
            _binder.AddListenerObject(EInputLogicUnit.PressActionButton,
                _ => InvokeButtonPress(EInputEvents.ActionButton));
            _binder.AddListenerObject(EInputLogicUnit.PressTabButton,
                _ => InvokeButtonPress(EInputEvents.TabButton));
            _binder.AddListenerObject(EInputLogicUnit.PressSwitchCameraButton,
                _ => InvokeButtonPress(EInputEvents.SwitchCameraButton));
            _binder.AddListenerObject(EInputLogicUnit.PressEscapeButton,
                _ => InvokeButtonPress(EInputEvents.EscButton));
            _binder.AddListenerObject(EInputLogicUnit.PressAimButton,
                _ => InvokeButtonPress(EInputEvents.AimButton));
            _binder.AddListenerObject(EInputLogicUnit.PressWeapon1Slot,
                _ => InvokeButtonPress(EInputEvents.Weapon1Slot));
            _binder.AddListenerObject(EInputLogicUnit.PressWeapon2Slot,
                _ => InvokeButtonPress(EInputEvents.Weapon2Slot));
            _binder.AddListenerObject(EInputLogicUnit.PressWeaponDefaultSlot,
                _ => InvokeButtonPress(EInputEvents.WeaponDefaultSlot));
            _binder.AddListenerObject(EInputLogicUnit.PressRemoveWeaponsButton,
                _ => InvokeButtonPress(EInputEvents.RemoveWeaponsButton));
            _binder.AddListenerObject(EInputLogicUnit.PressInventoryButton,
                _ => InvokeButtonPress(EInputEvents.InventoryButton));
            _binder.AddListenerObject(EInputLogicUnit.PressAirdropButton,
                _ => InvokeButtonPress(EInputEvents.AirdropButton));
            _binder.AddListenerObject(EInputLogicUnit.PressReloadButton,
                _ => InvokeButtonPress(EInputEvents.ReloadButton));
            _binder.AddListenerObject(EInputLogicUnit.PressDisconnectButton,
                _ => InvokeButtonPress(EInputEvents.DisconnectButton));
            _binder.AddListenerObject(EInputLogicUnit.PressMoveAreaDoubleTapStart,
                _ => InvokeButtonPress(EInputEvents.MoveAreaDoubleTapStart));
            _binder.AddListenerObject(EInputLogicUnit.PressMoveAreaDoubleTapFinish,
                _ => InvokeButtonPress(EInputEvents.MoveAreaDoubleTapFinish));
            _binder.AddListenerObject(EInputLogicUnit.PressAidKitButton,
                _ => InvokeButtonPress(EInputEvents.AidKitButton));
            
            // Move vectors are passed through unscaled.
            _binder.AddListenerVector2(EInputLogicUnit.UpdateMoveAxis,
                vector => InvokeAxisChange(EInputEvents.MoveAxis, vector));
            // Sensetive is read inside the lambda on each update, so a later SetSensetive applies
            // to the next aim value without rebinding.
            _binder.AddListenerVector2(EInputLogicUnit.UpdateAimAxis,
                vector => InvokeAxisChange(EInputEvents.AimAxis, vector * Sensetive));
        }

        public void SetCursorLockState(bool isLocked)
        {
            _lockCursorCurrentState = isLocked;
            // The bool travels through the binder to whatever listens for SetLockCursor, such as a
            // view that sets the Unity cursor mode.
            _binder.InvokeEvent(EInputLogicUnit.SetLockCursor, _lockCursorCurrentState);
        }

        public void SetInputLockState(bool isLocked)
        {
            _lockInputCurrentState = isLocked;
            // Listeners are notified on every call, even when the value does not change.
            InvokeChangeLockState(_lockInputCurrentState);
        }

        public void SetSensetive(float sensetive)
        {
            Sensetive = sensetive;
        }

        public void ResetControlls()
        {
            _binder.InvokeEvent(EInputLogicUnit.ResetControlls, null);
        }

        public void SubscribeChangeLockState(Action<bool> changeLockStateAction)
        {
            // Delegate equality decides duplicates, so subscribing the same method twice still
            // yields one call per change.
            if (!_subscribersLockState.Contains(changeLockStateAction))
                _subscribersLockState.Add(changeLockStateAction);
        }

        public void SubscribeButtons(EInputEvents inputEvent, Action callback)
        {
            // The first subscription for an event creates its list. Later ones add the callback
            // only if it is not already present.
            if (_subscribersButtons.ContainsKey(inputEvent))
            {
                if (!_subscribersButtons[inputEvent].Contains(callback))
                    _subscribersButtons[inputEvent].Add(callback);
            }
            else
            {
                _subscribersButtons.Add(inputEvent, new List<Action>());
                _subscribersButtons[inputEvent].Add(callback);
            }
        }

        public void SubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback)
        {
            if (_subscribersAxises.ContainsKey(inputEvent))
            {
                if (!_subscribersAxises[inputEvent].Contains(callback))
                    _subscribersAxises[inputEvent].Add(callback);
            }
            else
            {
                _subscribersAxises.Add(inputEvent, new List<Action<Vector2>>());
                _subscribersAxises[inputEvent].Add(callback);
            }
        }

        public void UnSubscribeChangeLockState(Action<bool> changeLockStateAction)
        {
            if (_subscribersLockState.Contains(changeLockStateAction))
                _subscribersLockState.Remove(changeLockStateAction);
        }

        public void UnSubscribeButtons(EInputEvents inputEvent, Action callback)
        {
            // An unknown event or a callback that is not present is a silent no-op.
            if (!_subscribersButtons.ContainsKey(inputEvent) || !_subscribersButtons[inputEvent].Contains(callback))
                return;

            _subscribersButtons[inputEvent].Remove(callback);
        }

        public void UnSubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback)
        {
            if (!_subscribersAxises.ContainsKey(inputEvent) || !_subscribersAxises[inputEvent].Contains(callback))
                return;

            _subscribersAxises[inputEvent].Remove(callback);
        }

        /// <summary>
        /// Clears only the subscriber maps. The binder listeners stay, so events keep arriving but
        /// find nobody until callers subscribe again.
        /// </summary>
        public void UnSubscribeAll()
        {
            _subscribersLockState.Clear();
            _subscribersButtons.Clear();
            _subscribersAxises.Clear();
        }

        #endregion

        private void InvokeChangeLockState(bool state)
        {
            // Enumerates the live list, so a lock-state listener must not subscribe or unsubscribe
            // lock-state listeners while it runs.
            foreach (var action in _subscribersLockState)
                action(state);
        }

        private void InvokeButtonPress(EInputEvents buttonEvent)
        {
            if (_lockInputCurrentState)
                return;

            if (_subscribersButtons.ContainsKey(buttonEvent))
                foreach (var callback in _subscribersButtons[buttonEvent].ToList())
                    callback?.Invoke();
        }

        private void InvokeAxisChange(EInputEvents axis, Vector2 value)
        {
            if (_lockInputCurrentState)
                return;

            if (_subscribersAxises.ContainsKey(axis))
                foreach (var moveCallback in _subscribersAxises[axis])
                    moveCallback?.Invoke(value);
        }

        public void Dispose()
        {
            // Only drops subscribers; the binder and its listeners are left untouched.
            UnSubscribeAll();
        }
    }
}
