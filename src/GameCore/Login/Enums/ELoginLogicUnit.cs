/*
 * Login logic units with access type All. LoginButtonPress carries a string, error text is shown
 * with a string and hidden with none, and the SetState units take a bool.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Login.Enums
{
    public enum ELoginLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string))]
        LoginButtonPress,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string))]
        ShowErrorText,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All)]
        HideErrorText,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        LoginButtonSetState,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(bool))]
        NicknameInputFieldSetState,

        /// <summary>
        /// NicknameInputFieldSetText carries a string, the same type that
        /// ILoginController.SetNicknameToView takes.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string))]
        NicknameInputFieldSetText
    }
}
