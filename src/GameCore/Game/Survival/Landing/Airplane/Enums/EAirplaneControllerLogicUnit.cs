/*
 * Airplane controller logic units with access type All, mixing commands, queries and reports from
 * the view. Only GetCameraParent and GetJumpPoint return values; the other units carry one payload
 * or none.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Airplane.Enums
{
    public enum EAirplaneControllerLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetPosition,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetForward,

        /// <summary>
        /// SetAudioSource, ReturnAudioSource and OnReturnAudioSource all carry a uint.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(uint))]
        SetAudioSource,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(uint))]
        ReturnAudioSource,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        JumpAreaChanged,

        /// <summary>
        /// GetCameraParent returns the same RcAirplane type that SetCameraParentFromView carries,
        /// and GetJumpPoint returns the SpawnPointInfo type that SetJumpPointFromView carries.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, ReturnType = typeof(RcAirplane))]
        GetCameraParent,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, ReturnType = typeof(SpawnPointInfo))]
        GetJumpPoint,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(RcAirplane))]
        SetCameraParentFromView,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(SpawnPointInfo))]
        SetJumpPointFromView,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        DestroyAirplane,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(uint))]
        OnReturnAudioSource
    }
}
