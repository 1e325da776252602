/*
 * Region selector logic units with access type All. AttachRegionRow is the only unit that both
 * takes a parameter, an AttachRegionRowParameter, and returns a value, a string.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Login.Enums
{
    public enum ESelectRegionLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        SwitchListState,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string))]
        DrawCurrentRegion,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All,
            Parameter = typeof(AttachRegionRowParameter),
            ReturnType = typeof(string))]
        AttachRegionRow,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        ListButtonPressed
    }
}
