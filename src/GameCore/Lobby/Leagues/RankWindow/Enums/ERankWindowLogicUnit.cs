/*
 * Rank window logic units, all with access type All, covering view setup, show and hide, button
 * presses, and text or state updates.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Lobby.Leagues.RankWindow.Enums
{
    public enum ERankWindowLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        InitializeView,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        Show,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Hide,

        /// <summary>
        /// OpenButtonPress, CloseButtonPress and RewardButtonPress all carry an ERankWindowResult,
        /// the type delivered to the Action&lt;ERankWindowResult&gt; passed to
        /// IRankWindowController.SubscribeWindowResult.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(ERankWindowResult))]
        OpenButtonPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(ERankWindowResult))]
        CloseButtonPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(ERankWindowResult))]
        RewardButtonPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string))]
        SetDangerText,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string))]
        SetRewardButtonState,

        /// <summary>
        /// SetCurrentLeagueElement passes a whole LeagueElementData object in one unit.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(LeagueElementData))]
        SetCurrentLeagueElement,

        /// <summary>
        /// SetInternalDangerVisible takes a bool and SetInternalDangerText a string, alongside the
        /// separate string-based SetDangerText.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        SetInternalDangerVisible,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string))]
        SetInternalDangerText,

        /// <summary>
        /// Both danger button units carry no payload.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        AddDangerButtonPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        RemoveDangerButtonPress
    }
}
