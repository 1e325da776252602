/*
 * Lists the full-screen map's logic units, all with access type All. Where set, Parameter and
 * ReturnType fix the payload type that goes with a unit, so a caller sending a unit is expected to
 * pass exactly that type.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;
using UnityEngine;

namespace GameCore.Game.Common.Map.FullScreen.Enums
{
    public enum EFullScreenMapLogicUnit
    {
        /// <summary>
        /// AddPoint carries a uint, the same payload type as Show and Close further down.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(uint))]
        AddPoint,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        ButtonClosePressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        ButtonLocationPressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        OnZoomChanging,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        OnZoomChanged,

        /// <summary>
        /// SetDeathArea takes a Vector3 and SetDeathAreaEnable a bool; the radar enum declares the
        /// same pair with the same types.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetDeathArea,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        SetDeathAreaEnable,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector2))]
        SetMapScale,

        /// <summary>
        /// SetPointPosition and SetPointScale share the PointKeyAndPosition payload; the radar
        /// sends an array of that type through SetPointsData instead.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(PointKeyAndPosition))]
        SetPointPosition,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(PointKeyAndPosition))]
        SetPointScale,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetSelfPosition,

        /// <summary>
        /// ZoomInitialize is the only unit here that declares a ReturnType: it takes a Vector2 and
        /// yields a bool.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector2), ReturnType = typeof(bool))]
        ZoomInitialize,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(uint))]
        Show,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(uint))]
        Close,

        /// <summary>
        /// SetFocusOnPoint carries a Vector3, like SetSelfPosition.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Vector3))]
        SetFocusOnPoint,
    }
}
