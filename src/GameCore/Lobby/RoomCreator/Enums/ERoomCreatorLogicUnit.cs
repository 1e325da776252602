/*
 * Room creator logic units with access type All. Button presses and window show or close carry
 * nothing, while the SetState units take a bool.
 */
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Lobby.RoomCreator.Enums
{
    public enum ERoomCreatorLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        CreateRoomButtonPressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        CloseButtonPressed,

        /// <summary>
        /// SetCurrentModeText carries a string.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string))]
        SetCurrentModeText,

        /// <summary>
        /// CreateRoomButtonSetState, InputFieldSetState, DeathmatchButtonSetState and
        /// SurvivalButtonSetState each carry a bool state.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        CreateRoomButtonSetState,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        InputFieldSetState,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        DeathmatchButtonSetState,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        SurvivalButtonSetState,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        ShowWindow,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        CloseWindow,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        DeathmatchButtonPressed,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        SurvivalButtonPressed,

        /// <summary>
        /// SetTranslator passes an ITranslator and Retranslate carries nothing, the same pair as in
        /// the lobby player info enum.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(ITranslator))]
        SetTranslator,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Retranslate
    }
}
