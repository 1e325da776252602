/*
 * Connects the login view to nickname validation. A login press is validated, errors go back to
 * the view, and a valid name is handed to the callback set by SetOnValidateNickname. The login
 * button and the nickname field are enabled only while the login state is Normal.
 */
using System;
using Engine.Extensions.StateController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Login.Enums;
using GameCore.Login.Interfaces;

namespace GameCore.Login.Controllers
{
	public class LoginController : ILoginController
	{
		private readonly IStateController<ELoginState> _stateController;
		private readonly INicknameValidator _nicknameValidator;

		private IBinder<ELoginLogicUnit> _binder;
		
		private Action<string> _callback;

		public LoginController(IStateController<ELoginState> stateController, INicknameValidator nicknameValidator)
		{
			_stateController = stateController;
			_nicknameValidator = nicknameValidator;
			
			// The subscription is made in the constructor, before any binder exists, so the null
			// checks drop state changes that arrive first.
			_stateController.Subscribe(loginState =>
			{
				_binder?.InvokeEvent(ELoginLogicUnit.LoginButtonSetState, loginState == ELoginState.Normal);
				_binder?.InvokeEvent(ELoginLogicUnit.NicknameInputFieldSetState, loginState == ELoginState.Normal);
			});
		}

		public void BinderInitialize(IBinder<ELoginLogicUnit> binder)
		{
			_binder = binder;
			
			_binder.AddListenerObject(ELoginLogicUnit.LoginButtonPress, ValidateNickname);
		}

		private void ValidateNickname(object someObject)
		{
			var nickname = (string) someObject;
			string error;

			if (!_nicknameValidator.Validate(nickname, out error))
			{
				ShowErrorText(error);

				return;
			}

			// With no callback set, a valid nickname is accepted without any further action.
			_callback?.Invoke(nickname);
		}

		public void SetOnValidateNickname(Action<string> callback) => _callback = callback;

		public void ShowErrorText(string error) => _binder.InvokeEvent(ELoginLogicUnit.ShowErrorText, error);

		public void SetNicknameToView(string nickname) => 
			_binder.InvokeEvent(ELoginLogicUnit.NicknameInputFieldSetText, nickname);
	}
}
