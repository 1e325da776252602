/*
 * Lobby player info logic units with access type All. SetNickname carries a string, SetDanger an
 * int and SetTranslator an ITranslator; Retranslate carries nothing.
 */
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Lobby.PlayerInfo.Enums
{
    public enum ELobbyPlayerInfoLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string))]
        SetNickname,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(int))]
        SetDanger,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(ITranslator))]
        SetTranslator,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        Retranslate
    }
}
