/*
 * Players-table logic units, all with access type All. AddInfo carries a PlayerInfo and
 * SetNumberOfPlayers an int; Show, Hide and the two button presses carry nothing.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Game.Common.PlayersTable.Enums
{
    public enum EPlayersTableLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Show,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(PlayerInfo))]
        AddInfo,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Hide,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        OpenButtonPressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        CloseButtonPressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(int))]
        SetNumberOfPlayers
    }
}
