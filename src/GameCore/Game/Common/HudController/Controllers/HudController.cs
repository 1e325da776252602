/*
 * Turns HUD requests from game code into binder events keyed by EHudControllerLogicUnit, with each
 * request's arguments packed into one object payload. A view listening on the same binder does the
 * actual UI work. BinderInitialize has to be called before any other method, because every call
 * goes through _binder. Requests with several arguments are packed into KeyValuePair values, and
 * the listening side must unbox them as exactly those generic types.
 */
using System.Collections.Generic;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using General.Enums;
using UnityEngine;

namespace GameCore.Game.Common.HudController.Controllers
{
    public class HudController : IHudController
    {
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        
        /// <summary>
        /// Set by BinderInitialize, not by the constructor. It stays null until then, so any call
        /// made earlier throws NullReferenceException.
        /// </summary>
        private IBinder<EHudControllerLogicUnit> _binder;
        
        public HudController(
            IConfigsProvider<EConfigProperty> configsProvider)
        {
            _configsProvider = configsProvider;
        }
        
        public void BinderInitialize(IBinder<EHudControllerLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialize()
        {
            // The debug flag comes from configuration and is passed to the view. The view uses it
            // to decide whether debug-only elements may be shown at all.
            var isDebugBuild = _configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild);

            _binder.InvokeEvent(EHudControllerLogicUnit.InitializeView, isDebugBuild);
        }

        public void ShowAllElements()
        {
            _binder.InvokeEvent(EHudControllerLogicUnit.ShowAllElements, null);
        }

        public void HideAllElements()
        {
            _binder.InvokeEvent(EHudControllerLogicUnit.HideAllElements, null);
        }
        
        public void ActivateHudRoot()
        {
            _binder.InvokeEvent(EHudControllerLogicUnit.ActivateHudRoot, null);
        }
        
        public void DeactivateHudRoot()
        {
            _binder.InvokeEvent(EHudControllerLogicUnit.DeactivateHudRoot, null);
        }

        public void SetElementState(EHudControllerElement elementName, bool state)
        {
            var keyValuePair = new KeyValuePair<EHudControllerElement, bool>(elementName, state);
            _binder.InvokeEvent(EHudControllerLogicUnit.SetElementState, keyValuePair);
        }

        public void SetElementAnchors(EHudControllerElement elementName, Vector2 anchorMin, Vector2 anchorMax)
        {
            var anchors = new KeyValuePair<Vector2, Vector2>(anchorMin, anchorMax);
            // Nested pairs carry three values in one payload: the element is the outer key, and
            // (anchorMin, anchorMax) is the inner pair.
            var keyValuePair = new KeyValuePair<EHudControllerElement, KeyValuePair<Vector2, Vector2>>(elementName, anchors);
            _binder.InvokeEvent(EHudControllerLogicUnit.SetElementAnchors, keyValuePair);
        }

        public void SetElementAnchoredPosition(EHudControllerElement elementName, Vector2 position)
        {
            var keyValuePair = new KeyValuePair<EHudControllerElement, Vector2>(elementName, position);
            _binder.InvokeEvent(EHudControllerLogicUnit.SetElementAnchoredPosition, keyValuePair);
        }

        /// <summary>
        /// Sends four separate SetElementState events, one for each weapon-related button, so each
        /// one is checked and applied on its own.
        /// </summary>
        public void SetWeaponButtonsState(bool state)
        {
            SetElementState(EHudControllerElement.AimButton, state);
            SetElementState(EHudControllerElement.ShotButton, state);
            SetElementState(EHudControllerElement.ShotButtonForSniper, state);
            SetElementState(EHudControllerElement.ReloadButton, state);
        }
    }
}
