/*
 * Checks a nickname in two steps and returns a localized error for the first rule it breaks, or an
 * empty error on success.
 */
using System.Text.RegularExpressions;
using Engine.PluginWrappers.Localization.Interfaces;
using GameCore.Login.Interfaces;

namespace GameCore.Login.Controllers
{
	public class NicknameValidator : INicknameValidator
	{
		/// <summary>
		/// [\s\S] matches any character, so this pattern checks only the length: 4 to 12
		/// characters.
		/// </summary>
		private const string RegexLength = "^[\\s\\S]{4,12}$";
		private const string RegexChars = "^[a-zA-Z0-9]+$";

		private readonly ITranslator _translator;

		public NicknameValidator(ITranslator translator) => _translator = translator;

		public bool Validate(string nickname, out string error)
		{
			// Length is checked first, so "ab!" reports the length error, while "Player_1" passes
			// the length check and fails the letters-and-digits rule.
			if (!Regex.IsMatch(nickname, RegexLength))
			{
				error = _translator.Get("ERROR_NICKNAME_LENGTH");

				return false;
			}

			if (!Regex.IsMatch(nickname, RegexChars))
			{
				error = _translator.Get("ERROR_NICKNAME_CHARS");

				return false;
			}

			error = string.Empty;

			return true;
		}
	}
}
