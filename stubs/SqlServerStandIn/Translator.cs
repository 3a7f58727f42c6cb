// T-SQL to SQLite for SQL Server's stand-in: only what the library and its schema send.
// catalog.owner.table -> table; SELECT TOP n -> LIMIT n; + between two strings -> ||; [name] and N'text' quoting.
// LIKE (with %, _ and [0-9]-style classes) is the like() function that Program registers, here as Like.
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

static class Translator
{
    static readonly Regex Tokens = new(@"\s+|--[^\n]*|/\*.*?\*/|N?'(?:[^']|'')*'|\[(?:[^\]]|\]\])*\]|""(?:[^""]|"""")*""|@\w+|\w+|.",
        RegexOptions.Singleline);

    public static string Translate(string sql, IReadOnlyDictionary<string, object?> parameters)
    {
        var t = Tokens.Matches(sql).Select(m => m.Value).ToList();
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i].StartsWith("N'"))
                t[i] = t[i][1..];
            else if (t[i].StartsWith('['))
                t[i] = "\"" + t[i][1..^1].Replace("]]", "]").Replace("\"", "\"\"") + "\"";
        }
        var s = Enumerable.Range(0, t.Count).Where(i => !(char.IsWhiteSpace(t[i][0]) || t[i].StartsWith("--") || t[i].StartsWith("/*"))).ToList();
        string limit = "";
        for (int k = 0; k < s.Count; k++)
        {
            string Next(int n) => k + n < s.Count ? t[s[k + n]] : "";
            if (IsName(Next(0)) && Next(1) == "." && IsName(Next(2)) && Next(3) == "." && IsName(Next(4)))
            {
                // catalog.owner.table keeps only the table name, so every catalog and owner
                // reaches the one SQLite database.
                for (int n = 0; n < 4; n++)
                    t[s[k + n]] = "";
                k += 4;
            }
            else if (Next(0) == "+" && k > 0 && IsText(t[s[k - 1]], parameters) && IsText(Next(1), parameters))
            {
                // + becomes || only when the tokens on both sides are quoted literals or
                // string-valued parameters; SQL Server also concatenates string columns and
                // expressions, which stay + here and add as numbers in SQLite.
                t[s[k]] = "||";
            }
            else if (Next(0).Equals("TOP", StringComparison.OrdinalIgnoreCase) && int.TryParse(Next(1), out int top) && k > 0
                && (t[s[k - 1]].Equals("SELECT", StringComparison.OrdinalIgnoreCase) || t[s[k - 1]].Equals("DISTINCT", StringComparison.OrdinalIgnoreCase)))
            {
                t[s[k]] = t[s[k + 1]] = "";
                limit = " LIMIT " + top;
            }
        }
        return string.Concat(t).TrimEnd().TrimEnd(';') + limit;
    }

    static bool IsName(string token) => token.Length > 0 && (char.IsLetter(token[0]) || token[0] is '_' or '"');

    static bool IsText(string token, IReadOnlyDictionary<string, object?> parameters) =>
        token.StartsWith('\'') || (token.StartsWith('@') && parameters.TryGetValue(token, out var v) && v is string);

    /// <summary>T-SQL's LIKE, case-insensitive: % any text, _ one character, [a-z] or [^a-z] one of a class.</summary>
    public static bool Like(string pattern, string value)
    {
        var regex = new StringBuilder("^");
        for (int i = 0; i < pattern.Length; i++)
        {
            int close = pattern[i] == '[' ? pattern.IndexOf(']', i + 1) : -1;
            if (pattern[i] == '%')
                regex.Append(".*");
            else if (pattern[i] == '_')
                regex.Append('.');
            else if (close > i + 1)
            {
                string set = pattern[(i + 1)..close].Replace(@"\", @"\\").Replace("[", @"\[");
                regex.Append('[').Append(set).Append(']');
                i = close;
            }
            else
                regex.Append(Regex.Escape(pattern[i].ToString()));
        }
        return Regex.IsMatch(value, regex.Append(@"\z").ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
    }
}
