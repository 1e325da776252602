/*
 * Logic units Open and Close for base windows; both carry access type All.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Base.BaseWindows.Enums
{
    public enum EBaseWindowsLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Open,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Close
    }
}
