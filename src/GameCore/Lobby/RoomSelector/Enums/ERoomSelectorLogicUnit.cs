/*
 * Room selector logic units with access type All. AttachRoom alone carries a payload, a
 * RoomElementData; the others signal presses or toggle the window and the no-rooms notice.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;
using GameCore.Lobby.RoomSelector.Data;

namespace GameCore.Lobby.RoomSelector.Enums
{
    public enum ERoomSelectorLogicUnit
    {
        /// <summary>
        /// AttachRoom passes one RoomElementData per unit, so several rooms take one call each.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(RoomElementData))]
        AttachRoom,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        CloseButtonPressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        CreateButtonPressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        UpdateButtonPressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        NoRoomsFoundShow,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        NoRoomsFoundHide,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        ShowWindow,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        CloseWindow
    }
}
