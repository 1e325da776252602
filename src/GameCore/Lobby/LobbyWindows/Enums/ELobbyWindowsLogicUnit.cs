/*
 * Lobby window logic units with access type All. SelectButtonPressed, SelectButton, Open and Close
 * carry an ELobbyWindowType, and CommingSoonPressed carries nothing.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;
using GameCore.Lobby.Enums;

namespace GameCore.Lobby.LobbyWindows.Enums
{
    public enum ELobbyWindowsLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(ELobbyWindowType))]
        SelectButtonPressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(ELobbyWindowType))]
        SelectButton,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        CommingSoonPressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(ELobbyWindowType))]
        Open,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(ELobbyWindowType))]
        Close
    }
}
