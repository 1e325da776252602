/*
 * Main menu logic units with access type All. SetBattleButtonState alone carries a payload, a
 * bool; the rest are window or button signals.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Lobby.MainMenu.Enums
{
    public enum EMainMenuLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        ShowWindow,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        CloseWindow,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        BattleButtonPressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        SetBattleButtonState,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        BankShowPressed
    }
}
