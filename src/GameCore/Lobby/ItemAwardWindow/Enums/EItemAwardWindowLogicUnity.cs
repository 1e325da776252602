/*
 * Award window logic units with access type All. Only Show carries a payload, the
 * EItemAwardContentType of the award; the button presses and Close carry nothing.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Lobby.ItemAwardWindow.Enums
{
    public enum EItemAwardWindowLogicUnity
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        ButtonSelectPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        ButtonClosePress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(EItemAwardContentType))]
        Show,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Close
    }
}
