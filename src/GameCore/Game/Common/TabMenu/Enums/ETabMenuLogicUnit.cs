/*
 * Two tab-menu logic units with access type All; OpenTab and OnChangeTab both carry an
 * EGameTabType.
 */
using Engine.LBV.Enums;
using GameCore.Game.Common.Enums;
using GameCore.LogicStructure;

namespace GameCore.Game.Common.TabMenu.Enums
{
    public enum ETabMenuLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(EGameTabType))]
        OpenTab,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(EGameTabType))]
        OnChangeTab,
    }
}
