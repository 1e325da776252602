// Part of the Photon stand-in (no PUN equivalent on the client): evaluates a SQL lobby filter such as "C4 = 'FALSE' AND C5 > 100" against a room's lobby properties.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using ExitGames.Client.Photon;

internal static class SqlLobbyFilter
{
    private static readonly Regex OrSplit = new Regex(@"\s+OR\s+", RegexOptions.IgnoreCase);
    private static readonly Regex AndSplit = new Regex(@"\s+AND\s+", RegexOptions.IgnoreCase);
    private static readonly Regex Term = new Regex(@"^\s*\(?\s*(\w+)\s*(==|=|<>|!=|>=|<=|>|<)\s*(.+?)\s*\)?\s*$");

    /// <summary>
    /// Photon's server runs the filter as SQL. Here the filter is split on OR first and then on
    /// AND, with no grouping, so a parenthesis is only stripped around a single comparison.
    /// </summary>
    public static bool Matches(Hashtable properties, string filter)
    {
        if (string.IsNullOrWhiteSpace(filter))
            return true;

        foreach (var alternative in OrSplit.Split(filter.Trim()))
        {
            var all = true;
            foreach (var condition in AndSplit.Split(alternative))
            {
                if (!TermMatches(properties, condition))
                {
                    all = false;
                    break;
                }
            }

            if (all)
                return true;
        }
        return false;
    }

    private static bool TermMatches(Hashtable properties, string condition)
    {
        var match = Term.Match(condition);
        if (!match.Success)
            return false;

        var actual = properties[match.Groups[1].Value];
        if (actual == null)
            return false;

        var literal = match.Groups[3].Value;
        int comparison;
        if (literal.Length >= 2 && literal[0] == '\'' && literal[literal.Length - 1] == '\'')
        {
            comparison = string.CompareOrdinal(Convert.ToString(actual, CultureInfo.InvariantCulture), literal.Substring(1, literal.Length - 2));
        }
        else
        {
            if (!double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out var expected) ||
                !double.TryParse(Convert.ToString(actual, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                return false;
            comparison = value.CompareTo(expected);
        }

        switch (match.Groups[2].Value)
        {
            case "=":
            case "==": return comparison == 0;
            case "<>":
            case "!=": return comparison != 0;
            case ">": return comparison > 0;
            case "<": return comparison < 0;
            case ">=": return comparison >= 0;
            default: return comparison <= 0;
        }
    }
}
