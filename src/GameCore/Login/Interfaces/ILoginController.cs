/*
 * Logic contract for login. It takes a nickname validation callback, puts a nickname into the
 * view, and shows error text.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Login.Enums;

namespace GameCore.Login.Interfaces
{
    public interface ILoginController :
        ILogic<ELoginLogicUnit>
    {
        void SetOnValidateNickname(Action<string> callback);
        void SetNicknameToView(string nickname);
        void ShowErrorText(string error);
    }

}
