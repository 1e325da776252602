/*
 * Implements ITranslator on the I2 Localization manager. The constructor imports the CSV terms
 * asset from resources only when the manager has no sources yet, then restores the saved language.
 * Get looks terms up, and SetLanguage switches language, persists the choice in PlayerPrefs and
 * notifies listeners.
 */
using System;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using I2.Loc;
using UnityEngine;

namespace Engine.PluginWrappers.Localization.Controllers
{
	public class I2Translator : ITranslator
	{
		#region Private fields

		private const string TermsAssetPath = "Localization/I2Languages";
		private const string LanguagePrefsKey = "translator.language";
		private const SystemLanguage DefaultLanguage = SystemLanguage.English;

		#endregion

		#region Public constructors

		public I2Translator(IUnityResourceProvider resourceProvider)
		{
			// Skipping the import when a source already exists keeps later instances from adding
			// the same terms again.
			if (LocalizationManager.Sources.Count == 0)
			{
				var termsAsset = resourceProvider.LoadAsset<TextAsset>(TermsAssetPath);
				// A missing terms asset stops construction with an exception.
				if (termsAsset == null)
					throw new Exception($"Error. Localization terms: {TermsAssetPath} - not found in resources.");

				var source = new LanguageSourceData();
				source.Import_CSV(string.Empty, termsAsset.text);
				LocalizationManager.AddSource(source);
			}

			// Falls back to English when nothing was saved or when the saved name is not a
			// language in the source.
			var savedLanguage = PlayerPrefs.GetString(LanguagePrefsKey, DefaultLanguage.ToString());
			LocalizationManager.CurrentLanguage = LocalizationManager.HasLanguage(savedLanguage) ? savedLanguage : DefaultLanguage.ToString();
		}

		#endregion

		#region ITranslator

		public event Action OnLanguageChange;

		public SystemLanguage CurrentLanguage =>
			Enum.TryParse(LocalizationManager.CurrentLanguage, out SystemLanguage language) ? language : DefaultLanguage;

		public string Get(string key)
		{
			// A missing term returns the key itself, so untranslated text shows its key.
			return LocalizationManager.TryGetTranslation(key, out var translation) ? translation : key;
		}

		public void SetLanguage(SystemLanguage language)
		{
			var languageName = language.ToString();
			// An unknown or unchanged language is ignored, and no event fires for it.
			if (!LocalizationManager.HasLanguage(languageName) || languageName == LocalizationManager.CurrentLanguage)
				return;

			// The language is switched before it is saved and the event is raised, so listeners
			// read the new language.
			LocalizationManager.CurrentLanguage = languageName;
			PlayerPrefs.SetString(LanguagePrefsKey, languageName);
			PlayerPrefs.Save();
			OnLanguageChange?.Invoke();
		}

		// Each scene disposes the translator when it closes: its listeners go, the terms stay loaded.
		public void Dispose()
		{
			OnLanguageChange = null;
		}

		#endregion
	}
}
