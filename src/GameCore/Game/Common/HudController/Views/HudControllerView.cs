/*
 * Receives HUD events from a binder and applies them to CanvasGroup elements wired in the
 * inspector, showing, hiding, anchoring or moving each one by an EHudControllerElement key. Awake
 * builds two lookup tables, one for all elements and one for elements meant only for debug builds.
 * BinderInitialize registers one handler per event. The InitializeView event stores the debug flag
 * and, in non-debug builds, hides the debug elements, after which SetState leaves them untouched.
 * Awake must have run before any handler fires, since the handlers read these tables. OnDestroy
 * disposes the binder.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using UnityEngine;

namespace GameCore.Game.Common.HudController.Views
{
    public class HudControllerView : MonoBehaviour, IView<EHudControllerLogicUnit>
    {
        /// <summary>
        /// Root object switched on or off as a whole by ActivateHudRoot and DeactivateHudRoot,
        /// separately from each element's CanvasGroup settings.
        /// </summary>
        [SerializeField] private GameObject _hudParent; 
        
        [SerializeField] private CanvasGroup _actionButton;
        [SerializeField] private CanvasGroup _aidKitButton;
        [SerializeField] private CanvasGroup _aimButton;
        [SerializeField] private CanvasGroup _airdropButton;
        [SerializeField] private CanvasGroup _crosshire;
        [SerializeField] private CanvasGroup _crossHireHit;
        [SerializeField] private CanvasGroup _damageIndicator;
        [SerializeField] private CanvasGroup _fistAttackButton;
        [SerializeField] private CanvasGroup _inventoryButton;
        [SerializeField] private CanvasGroup _jumpButton;
        [SerializeField] private CanvasGroup _moveStick;
        [SerializeField] private CanvasGroup _playerArmor;
        [SerializeField] private CanvasGroup _playerHp;
        [SerializeField] private CanvasGroup _playersTableButton;
        [SerializeField] private CanvasGroup _playersTableServiceButtons;
        [SerializeField] private CanvasGroup _playerStats;
        [SerializeField] private CanvasGroup _radar;
        [SerializeField] private CanvasGroup _reloadButton;
        [SerializeField] private CanvasGroup _roomTime;
        [SerializeField] private CanvasGroup _shotButton;
        [SerializeField] private CanvasGroup _shotButtonForSniper;
        [SerializeField] private CanvasGroup _sniperScope;
        [SerializeField] private CanvasGroup _switchCameraButton;
        [SerializeField] private CanvasGroup _weaponSelector;
        
        /// <summary>
        /// Starts true, so until InitializeView arrives, debug-only elements are shown and hidden
        /// like any other element.
        /// </summary>
        private bool _isDebugBuild = true;
        private IDictionary<EHudControllerElement, CanvasGroup> _hudElements;
        /// <summary>
        /// PlayersTableButton is in both tables. PlayersTableServiceButtons is only in this one, so
        /// state, anchor and position calls for it throw, and only Initialize ever changes it.
        /// </summary>
        private IDictionary<EHudControllerElement, CanvasGroup> _hudElementsForDebug;
        
        private IBinder<EHudControllerLogicUnit> _binder;

        #region Lifecycle

        public void BinderInitialize(IBinder<EHudControllerLogicUnit> binder)
        {
            _binder = binder;
            // Each handler takes an object payload. Handlers that read it cast it to the exact
            // KeyValuePair type the sender built, so a payload of any other type throws
            // InvalidCastException.
            _binder.AddListenerObject(EHudControllerLogicUnit.ShowAllElements, ShowAllElements);
            _binder.AddListenerObject(EHudControllerLogicUnit.HideAllElements, HideAllElements);
            _binder.AddListenerObject(EHudControllerLogicUnit.ActivateHudRoot, ActivateHudRoot);
            _binder.AddListenerObject(EHudControllerLogicUnit.DeactivateHudRoot, DeactivateHudRoot);
            _binder.AddListenerObject(EHudControllerLogicUnit.SetElementState, SetElementState);
            _binder.AddListenerObject(EHudControllerLogicUnit.SetElementAnchors, SetElementAnchors); 
            _binder.AddListenerObject(EHudControllerLogicUnit.SetElementAnchoredPosition, SetElementAnchoredPosition);
            _binder.AddListenerObject(EHudControllerLogicUnit.InitializeView, Initialize);
        }

        private void Awake()
        {
            _hudElements = new Dictionary<EHudControllerElement, CanvasGroup>()
            {
                [EHudControllerElement.ActionButton] = _actionButton,
                [EHudControllerElement.AidKitButton] = _aidKitButton,
                [EHudControllerElement.AimButton] = _aimButton,
                [EHudControllerElement.AirdropButton] = _airdropButton,
                [EHudControllerElement.Crosshire] = _crosshire,
                [EHudControllerElement.CrosshireHit] = _crossHireHit,
                [EHudControllerElement.DamageIndicator] = _damageIndicator,
                [EHudControllerElement.FistAttackButton] = _fistAttackButton,
                [EHudControllerElement.InventoryButton] = _inventoryButton,
                [EHudControllerElement.JumpButton] = _jumpButton,
                [EHudControllerElement.MoveStick] = _moveStick,
                [EHudControllerElement.PlayerArmor] = _playerArmor,
                [EHudControllerElement.PlayerHp] = _playerHp,
                [EHudControllerElement.PlayersTableButton] = _playersTableButton,
                [EHudControllerElement.PlayerStats] = _playerStats,
                [EHudControllerElement.Radar] = _radar,
                [EHudControllerElement.ReloadButton] = _reloadButton,
                [EHudControllerElement.RoomTime] = _roomTime,
                [EHudControllerElement.ShotButton] = _shotButton,
                [EHudControllerElement.ShotButtonForSniper] = _shotButtonForSniper,
                [EHudControllerElement.SniperScope] = _sniperScope,
                [EHudControllerElement.SwitchCameraButton] = _switchCameraButton,
                [EHudControllerElement.WeaponSelector] = _weaponSelector
            };
            
            _hudElementsForDebug = new Dictionary<EHudControllerElement, CanvasGroup>()
            {
                [EHudControllerElement.PlayersTableButton] = _playersTableButton,
                [EHudControllerElement.PlayersTableServiceButtons] = _playersTableServiceButtons,
            };
        }

        private void Initialize(object someObject)
        {
            // Unboxes the payload directly, so it must be a bool; null or any other type throws.
            _isDebugBuild = (bool) someObject;
            if (!_isDebugBuild)
            {
                // Debug elements are hidden with the same three settings SetState uses for false,
                // and their GameObjects stay active.
                foreach (var hudElementForDebug in _hudElementsForDebug.Values)
                {
                    hudElementForDebug.interactable = false;
                    hudElementForDebug.alpha = 0f;
                    hudElementForDebug.blocksRaycasts = false;
                }
            }
        }

        #endregion

        #region ViewLogic

        private void ShowAllElements(object someObject)
        {
            // Goes through SetState, so the debug filter applies: in a non-debug build
            // PlayersTableButton stays hidden while the rest are shown.
            foreach (var elementName in _hudElements.Keys)
            {
                SetState(elementName, true);
            }
        }

        private void HideAllElements(object someObject)
        {
            foreach (var elementName in _hudElements.Keys)
            {
                SetState(elementName, false);
            }
        }

        private void ActivateHudRoot(object someObject)
        {
            _hudParent.SetActive(true);
        }

        private void DeactivateHudRoot(object someObject)
        {
            _hudParent.SetActive(false);
        }

        private void SetElementState(object someObject)
        {
            var keyValuePair = (KeyValuePair<EHudControllerElement, bool>) someObject;
            var elementName = keyValuePair.Key;
            var state = keyValuePair.Value;
            SetState(elementName, state);
        }

        private void SetState(EHudControllerElement elementName, bool state)
        {
            // Unknown keys throw instead of being skipped. This includes
            // PlayersTableServiceButtons, which has no entry in _hudElements.
            if (!_hudElements.ContainsKey(elementName))
            {
                throw new Exception($"Error. Such element {elementName} don't exist.");
            }
            
            // Reduces to: apply if this is a debug build, or if the element is not debug-only.
            // Example: in a non-debug build, PlayersTableButton with state true is skipped, while
            // Radar with true gets alpha 1.
            if (_isDebugBuild || (!_isDebugBuild && !_hudElementsForDebug.ContainsKey(elementName)))
            {
                // Alpha only hides the element visually. Interactable and blocksRaycasts stop it
                // from taking input and from catching touches meant for elements behind it.
                _hudElements[elementName].interactable = state;
                _hudElements[elementName].alpha = state ? 1f : 0f;
                _hudElements[elementName].blocksRaycasts = state;
            }
        }

        private void SetElementAnchors(object someObject)
        {
            var keyValuePair = (KeyValuePair<EHudControllerElement, KeyValuePair<Vector2, Vector2>>) someObject;
            var key = keyValuePair.Key;
            var anchorMin = keyValuePair.Value.Key;
            var anchorMax = keyValuePair.Value.Value;

            if (!_hudElements.ContainsKey(key))
            {
                throw new Exception($"Error. Such element {key} doesn't exist.");
            }

            // The cast requires each CanvasGroup to sit on a RectTransform; on a plain Transform
            // it throws InvalidCastException.
            var rectTransform = (RectTransform) _hudElements[key].transform;
            // Unlike SetState, anchor and position changes are not filtered for debug-only
            // elements.
            rectTransform.anchorMin = anchorMin;
            rectTransform.anchorMax = anchorMax;
        }

        private void SetElementAnchoredPosition(object someObject)
        {
            var keyValuePair = (KeyValuePair<EHudControllerElement, Vector2>) someObject;
            var key = keyValuePair.Key;
            var position = keyValuePair.Value;

            if (!_hudElements.ContainsKey(key))
            {
                throw new Exception($"Error. Such element {key} doesn't exist.");
            }

            var rectTransform = (RectTransform) _hudElements[key].transform;
            rectTransform.anchoredPosition = position;
        }

        #endregion

        public void OnDestroy()
        {
            // If BinderInitialize was never called, _binder is null and nothing is disposed.
            _binder?.Dispose();
        }
    }
}
