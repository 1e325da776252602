/*
 * Declares the HUD controller contract, keyed by EHudControllerLogicUnit for ILogic. Callers show
 * or hide every element at once, activate or deactivate the HUD root, and set one element's state,
 * anchors or anchored position, each picked by an EHudControllerElement value.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using UnityEngine;

namespace GameCore.Game.Common.HudController.Interfaces
{
    public interface IHudController : ILogic<EHudControllerLogicUnit>
    {
        void Initialize();

        void ShowAllElements();
        void HideAllElements();

        void ActivateHudRoot();
        void DeactivateHudRoot();

        void SetElementState(EHudControllerElement elementName, bool state);
        void SetElementAnchors(EHudControllerElement elementName,
                               Vector2 anchorMin,
                               Vector2 anchorMax);
        void SetElementAnchoredPosition(EHudControllerElement elementName,
                                        Vector2 position);

        /// <summary>
        /// Weapon buttons are switched as one group, and this call has no matching
        /// EHudControllerLogicUnit member.
        /// </summary>
        void SetWeaponButtonsState(bool state);
    }
}
