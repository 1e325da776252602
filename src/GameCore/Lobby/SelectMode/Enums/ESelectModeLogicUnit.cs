/*
 * Mode selection logic units with access type All. The three Set...ModeVisible units take a bool,
 * and the button presses, Show and Close carry nothing.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Lobby.SelectMode.Enums
{
    public enum ESelectModeLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        SetPolygonModeVisible,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        SetDeathmatchModeVisible,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        SetSurvivalModeVisible,

        /// <summary>
        /// Each mode has its own press unit, with no payload.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        SurvivalButtonPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        DeathmatchButtonPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        PolygonButtonPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        CloseButtonPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Show,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Close
    }
}
