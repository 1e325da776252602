// Stand-in for I2 Localization's I2.Loc.LanguageSourceData (not the real package).
using System;
using System.Collections.Generic;
using System.Text;

namespace I2.Loc
{
    public class LanguageSourceData
    {
        public List<LanguageData> mLanguages = new List<LanguageData>();
        public List<TermData> mTerms = new List<TermData>();

        private readonly Dictionary<string, TermData> _termsByName = new Dictionary<string, TermData>();

        public List<string> GetLanguages()
        {
            return mLanguages.ConvertAll(l => l.Name);
        }

        public int GetLanguageIndex(string language)
        {
            // Only a whole-name match counts here, while I2's own lookup can by default also
            // accept a name differing only in its region.
            return mLanguages.FindIndex(l => string.Equals(l.Name, language, StringComparison.OrdinalIgnoreCase));
        }

        public TermData GetTermData(string term)
        {
            return term != null && _termsByName.TryGetValue(term, out var termData) ? termData : null;
        }

        public bool TryGetTranslation(string term, out string translation, string language)
        {
            translation = null;
            var termData = GetTermData(term);
            // A null language finds no index here, so this returns false, while I2 falls back to
            // the current language.
            var index = GetLanguageIndex(language);
            if (termData == null || index < 0 || index >= termData.Languages.Length)
                return false;

            translation = termData.Languages[index];
            return !string.IsNullOrEmpty(translation);
        }

        // CSV as I2 exports it: a header "Key,Type,Desc,<language>..." then one row per term.
        public string Import_CSV(string category, string csvString, char separator = ',')
        {
            var rows = ReadCsv(csvString, separator);
            if (rows.Count == 0)
                return "CSV is empty";

            var header = rows[0];
            var firstLanguageColumn = header.Count > 1 && header[1] == "Type" ? (header.Count > 2 && header[2] == "Desc" ? 3 : 2) : 1;
            var columns = new List<int>();
            for (var i = firstLanguageColumn; i < header.Count; i++)
            {
                var index = GetLanguageIndex(header[i]);
                if (index < 0)
                {
                    mLanguages.Add(new LanguageData { Name = header[i], Code = header[i] });
                    index = mLanguages.Count - 1;
                    foreach (var term in mTerms)
                        Array.Resize(ref term.Languages, mLanguages.Count);
                }
                columns.Add(index);
            }

            for (var r = 1; r < rows.Count; r++)
            {
                var row = rows[r];
                if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
                    continue;

                var key = string.IsNullOrEmpty(category) ? row[0] : category + "/" + row[0];
                var termData = GetTermData(key);
                if (termData == null)
                {
                    termData = new TermData { Term = key, Languages = new string[mLanguages.Count] };
                    mTerms.Add(termData);
                    _termsByName[key] = termData;
                }

                for (var c = 0; c < columns.Count; c++)
                {
                    var column = firstLanguageColumn + c;
                    if (column < row.Count)
                        termData.Languages[columns[c]] = row[column];
                }
            }

            return string.Empty;
        }

        private static List<List<string>> ReadCsv(string text, char separator)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var cell = new StringBuilder();
            var quoted = false;
            text = text ?? string.Empty;

            for (var i = 0; i < text.Length; i++)
            {
                var ch = text[i];
                if (quoted)
                {
                    if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else if (ch == '"')
                        quoted = false;
                    else
                        cell.Append(ch);
                }
                else if (ch == '"')
                    quoted = true;
                else if (ch == separator)
                {
                    row.Add(cell.ToString());
                    cell.Clear();
                }
                else if (ch == '\n' || ch == '\r')
                {
                    if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    row.Add(cell.ToString());
                    cell.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else
                    cell.Append(ch);
            }

            if (cell.Length > 0 || row.Count > 0)
            {
                row.Add(cell.ToString());
                rows.Add(row);
            }

            return rows;
        }
    }
}
