/*
 * Lists the radar's logic units, all with access type All and none declaring a ReturnType.
 * OnClickRadar carries nothing, and every other unit carries one payload.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;
using UnityEngine;

namespace GameCore.Game.Common.Map.Radar.Enums
{
    public enum ERadarLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(uint))]
        Add,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        OnClickRadar,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetDeathArea,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        SetDeathAreaEnable,

        /// <summary>
        /// This Vector2 unit is named SetMapSize, while the full-screen map's Vector2 unit is
        /// SetMapScale.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector2))]
        SetMapSize,

        /// <summary>
        /// SetPointsData passes a whole PointKeyAndPosition array in one call, rather than one
        /// point per unit.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(PointKeyAndPosition[]))]
        SetPointsData,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetRadarPosition
    }
}
