/*
 * Lists the operations of the input controller's ILogic contract: two axis updates, one press unit
 * per button, slot and double-tap edge, and three state units for cursor lock, common lock and
 * reset. Not every EInputEvents member has a press unit; ExitButton, for example, has none.
 */
namespace GameCore.Game.Common.InputController.Enums
{
    public enum EInputLogicUnit
    {
        UpdateMoveAxis,
        UpdateAimAxis,

        PressJumpButton,
        PressShotButton,
        PressActionButton,
        PressAimButton,
        PressTabButton,
        PressEscapeButton,
        PressSwitchCameraButton,
        PressRemoveWeaponsButton,
        PressInventoryButton,
        PressAirdropButton,

        PressWeapon1Slot,
        PressWeapon2Slot,
        PressWeaponDefaultSlot,
        PressReloadButton,
        PressDisconnectButton,
        PressAidKitButton,

        PressMoveAreaDoubleTapStart,
        PressMoveAreaDoubleTapFinish,

        SetLockCursor,
        SetCommonLockState,
        ResetControlls
    }
}
