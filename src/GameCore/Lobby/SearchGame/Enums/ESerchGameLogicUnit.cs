/*
 * Search game logic units, Open and Close, both with access type All and no payload.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Lobby.SearchGame.Enums
{
    public enum ESerchGameLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Open,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Close
    }
}
