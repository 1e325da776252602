/*
 * Parachute logic units with access type All. InitializeTimer carries a float and
 * SetPositionFromView a Vector3; Destroy and ParashuteOpened carry nothing.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Parachute.Enums
{
    public enum EParachuteControllerLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(float))]
        InitializeTimer,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Destroy,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetPositionFromView,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        ParashuteOpened
    }
}
