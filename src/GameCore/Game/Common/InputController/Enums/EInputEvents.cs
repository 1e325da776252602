/*
 * Names the input sources that IInputController subscribes callbacks to: two axes, the buttons,
 * the start and finish of a move-area double tap, and weapon slots. Callbacks are registered per
 * member, with Vector2 callbacks going through SubscribeAxis and parameterless ones through
 * SubscribeButtons.
 */
namespace GameCore.Game.Common.InputController.Enums
{
    public enum EInputEvents
    {
        MoveAxis,
        AimAxis,

        ShotButton,
        ActionButton,
        ExitButton,
        JumpButton,
        TabButton,
        EscButton,
        AimButton,
        ReloadButton,
        DisconnectButton,

        MoveAreaDoubleTapStart,
        MoveAreaDoubleTapFinish,

        Weapon1Slot,
        Weapon2Slot,
        WeaponDefaultSlot,

        SwitchCameraButton,
        RemoveWeaponsButton,

        InventoryButton,
        AirdropButton,
        AidKitButton
    }
}
