/*
 * Disposable translator: translates keys, exposes and changes the current language, and raises
 * OnLanguageChange.
 */
using System;
using UnityEngine;

namespace Engine.PluginWrappers.Localization.Interfaces
{
	public interface ITranslator : IDisposable
	{
		event Action OnLanguageChange;

		SystemLanguage CurrentLanguage { get; }

		string Get(string key);
		void SetLanguage(SystemLanguage language);
	}
}
