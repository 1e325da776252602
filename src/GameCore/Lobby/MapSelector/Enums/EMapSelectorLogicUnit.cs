/*
 * Map selector logic units with access type All. The left and right presses carry nothing,
 * ShowMapInfo carries an EMapType and SetMapIcon a Sprite.
 */
using Engine.LBV.Enums;
using General.Enums;
using GameCore.LogicStructure;
using UnityEngine;

namespace GameCore.Lobby.MapSelector.Enums
{
    public enum EMapSelectorLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        LeftButtonPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        RightButtonPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(EMapType))]
        ShowMapInfo,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(Sprite))]
        SetMapIcon
    }
}
