/*
 * A Unity view that turns UI widgets and cross-platform input axes into binder events for the
 * input controller. BinderInitialize wires one-shot click buttons and the move stick's double tap.
 * It also listens for cursor-lock and reset requests coming back from the controller. Update polls
 * the move and aim axes and the three held shot buttons every frame.
 */
using Common;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.InputController.Enums;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Unity;
using Unity.Components;
using UnityStandardAssets.CrossPlatformInput;

namespace GameCore.Game.Common.InputController.Views
{
    public class InputControllerView : MonoBehaviour, IView<EInputLogicUnit>
    {
        /// <summary>
        /// Plain Buttons fire a binder event once per click via onClick. The CustomButtons are
        /// polled for their held state in Update.
        /// </summary>
        [SerializeField] private Button _jumpButton;

        [SerializeField] private CustomButton _fistAttackButton;
        [SerializeField] private CustomButton _shotButton;
        [SerializeField] private CustomButton _shotButtonForSniper;
        [SerializeField] private Button _actionButton;
        [SerializeField] private Button _reloadButton;
        [SerializeField] private Button _switchCameraButton;
        [SerializeField] private Button _aimButton;
        [SerializeField] private Button _inventoryButton;
        [SerializeField] private Button _airdropButton;
        [SerializeField] private Button _aidKitButton;
        [SerializeField] private StickController _moveStickController;
        [SerializeField] private TouchControll _aimTouchControll;

        private IBinder<EInputLogicUnit> _binder;

        #region UnityBehaviour's Implementations

        private void Update()
        {
            // The axis methods use null-conditional calls, so frames before BinderInitialize send
            // nothing for movement or aim.
            UpdateMoveAxis();
            UpdateUnityEditorInput();
            
            UpdateAimAxis();

            // A shot event is sent on every frame while any of the three buttons is held, so shot
            // subscribers get repeated presses, not one per tap.
            if (_shotButton.IsButtonPressed || _shotButtonForSniper.IsButtonPressed || _fistAttackButton.IsButtonPressed)
            {
                _binder.InvokeEvent(EInputLogicUnit.PressShotButton, null);
            }
        }

        #endregion

        #region IView's Implementations

        public void BinderInitialize(IBinder<EInputLogicUnit> binder)
        {
            _binder = binder;

            _jumpButton.onClick.AddListener(() => _binder.InvokeEvent(EInputLogicUnit.PressJumpButton, null));
            _actionButton.onClick.AddListener(() => _binder.InvokeEvent(EInputLogicUnit.PressActionButton, null));
            _aimButton.onClick.AddListener(() => _binder.InvokeEvent(EInputLogicUnit.PressAimButton, null));
            _switchCameraButton.onClick.AddListener(() => _binder.InvokeEvent(EInputLogicUnit.PressSwitchCameraButton, null));
            _inventoryButton.onClick.AddListener(() => _binder.InvokeEvent(EInputLogicUnit.PressInventoryButton, null));
            _airdropButton.onClick.AddListener(() => _binder.InvokeEvent(EInputLogicUnit.PressAirdropButton, null));
            _reloadButton.onClick.AddListener(() => _binder.InvokeEvent(EInputLogicUnit.PressReloadButton, null));
            _aidKitButton.onClick.AddListener(() => _binder.InvokeEvent(EInputLogicUnit.PressAidKitButton, null));

            _binder.AddListenerObject(EInputLogicUnit.SetLockCursor, SetLockCursor);
            _binder.AddListenerObject(EInputLogicUnit.ResetControlls, ResetControlls);

            _moveStickController.SetOverlappingButtons(new Button[] { _shotButtonForSniper });
            // A true flag from the stick maps to the double-tap start event, and false maps to the
            // finish event.
            _moveStickController.SetOnDoubleTapAction((isDoubleTapped) =>
            {
                if (isDoubleTapped)
                {
                    _binder.InvokeEvent(EInputLogicUnit.PressMoveAreaDoubleTapStart, null);
                    
                }
                else
                {
                    _binder.InvokeEvent(EInputLogicUnit.PressMoveAreaDoubleTapFinish, null);
                }
            });
        }

        #endregion

        #region Local Methods

        private void UpdateUnityEditorInput()
        {
        }

        private void UpdateMoveAxis()
        {
            // Axis values are sent raw; aim sensitivity is applied later in the controller, not
            // here.
            var vector = new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"),
                CrossPlatformInputManager.GetAxis("Vertical"));
            _binder?.InvokeEvent(EInputLogicUnit.UpdateMoveAxis, vector);
        }

        private void UpdateAimAxis()
        {
            var vector = new Vector2(CrossPlatformInputManager.GetAxis("Mouse X"),
                CrossPlatformInputManager.GetAxis("Mouse Y"));
            _binder?.InvokeEvent(EInputLogicUnit.UpdateAimAxis, vector);
        }

        private void SetLockCursor(object someObject)
        {
            // The payload must be a boxed bool. Any other type throws InvalidCastException at this
            // unboxing cast.
            var state = (bool) someObject;
            Cursor.lockState = CursorLockMode.None;
            if (state)
            {
                // Locked mode also hides the cursor. The unlocked branch confines it to the window
                // and shows it.
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Confined;
                Cursor.visible = true;
            }
        }

        private void ResetControlls(object someObject)
        {
        }

        #endregion

        public void OnDestroy()
        {
            // The view disposes the binder it was given when the GameObject is destroyed.
            _binder?.Dispose();
        }
    }
}
