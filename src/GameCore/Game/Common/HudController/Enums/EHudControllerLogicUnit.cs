/*
 * Lists the HUD controller operations that IHudController uses as its ILogic unit type.
 */
namespace GameCore.Game.Common.HudController.Enums
{
    public enum EHudControllerLogicUnit
    {
        InitializeView,
        ShowAllElements,
        HideAllElements,
        ActivateHudRoot,
        DeactivateHudRoot,
        SetElementState,
        SetElementAnchors,
        SetElementAnchoredPosition
    }
}
