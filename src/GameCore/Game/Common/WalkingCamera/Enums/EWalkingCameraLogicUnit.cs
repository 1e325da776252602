/*
 * Walking-camera logic units with access type All. SetRotation, SetPosition and Rotate take a
 * Vector3, GetDirection only returns one, and GetDirectionFromView both takes and returns a
 * Vector3.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;
using UnityEngine;


namespace GameCore.Game.Common.WalkingCamera.Enums
{
    public enum EWalkingCameraLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetRotation,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetPosition,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, ReturnType = typeof(Vector3))]
        GetDirection,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3), ReturnType = typeof(Vector3))]
        GetDirectionFromView,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        Rotate
    }
}
