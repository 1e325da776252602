/*
 * Two payload-free logic units with access type All, Show and Close, for the purchase-in-progress
 * window.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Lobby.PurchaseInProgress.Enums
{
    public enum EPurchaseInProgressLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Show,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Close
    }
}
