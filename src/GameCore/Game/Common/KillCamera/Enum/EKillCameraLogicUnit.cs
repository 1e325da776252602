/*
 * Names the logic units a kill camera exposes, all with access type All. Show carries a bool and
 * SetKillText and SetWeaponIcon carry a string; Hide has no payload.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Game.Common.KillCamera.Enum
{
    public enum EKillCameraLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        Show,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Hide,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string))]
        SetKillText,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string))]
        SetWeaponIcon
    }
}
