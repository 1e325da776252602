// Stand-in for I2 Localization's I2.Loc.LocalizationManager (not the real package).
using System;
using System.Collections.Generic;
using System.Linq;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static string _currentLanguage;

        public static List<LanguageSourceData> Sources { get; } = new List<LanguageSourceData>();

        public static event Action OnLocalizeEvent;

        public static string CurrentLanguage
        {
            // Until a language is set, this stub reports the first loaded language, while I2 picks
            // a start-up language such as a saved or device one.
            get => _currentLanguage ?? GetAllLanguages().FirstOrDefault();
            set
            {
                if (_currentLanguage == value || !HasLanguage(value))
                    return;

                _currentLanguage = value;
                OnLocalizeEvent?.Invoke();
            }
        }

        public static void AddSource(LanguageSourceData source)
        {
            if (!Sources.Contains(source))
                Sources.Add(source);
        }

        public static List<string> GetAllLanguages()
        {
            return Sources.SelectMany(s => s.GetLanguages()).Distinct().ToList();
        }

        public static bool HasLanguage(string language)
        {
            return Sources.Any(s => s.GetLanguageIndex(language) >= 0);
        }

        public static string GetTranslation(string term)
        {
            return TryGetTranslation(term, out var translation) ? translation : null;
        }

        public static bool TryGetTranslation(string term, out string translation)
        {
            foreach (var source in Sources)
            {
                if (source.TryGetTranslation(term, out translation, CurrentLanguage))
                    return true;
            }

            translation = null;
            return false;
        }
    }
}
