/*
 * Death area logic units with access type All. SetSize takes a float, GetPositionFromLogic returns
 * a Vector3, and Show and Hide carry nothing.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;
using UnityEngine;

namespace GameCore.Game.Survival.DeathArea.Enums
{
    public enum EDeathAreaLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Show,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(float))]
        SetSize,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, ReturnType = typeof(Vector3))]
        GetPositionFromLogic,

        /// <summary>
        /// SetPositionFromView and SetPosition carry the same Vector3 type under two names, so a
        /// handler must tell them apart by unit, not by payload.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetPositionFromView,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetPosition,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Hide
    }
}
