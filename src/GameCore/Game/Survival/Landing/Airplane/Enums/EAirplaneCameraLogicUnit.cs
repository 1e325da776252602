/*
 * Airplane camera logic units, all with access type All and one payload each: an RcAirplane
 * parent, a Vector2 aim direction, a Vector3 rotation, a bool update flag, and floats for camera
 * near and far.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Airplane.Enums
{
    public enum EAirplaneCameraLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(RcAirplane))]
        SetCameraParent,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector2))]
        SetAimDirection,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetRotation,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        SetLateUpdateState,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(float))]
        SetCameraNear,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(float))]
        SetCameraFar
    }
}
