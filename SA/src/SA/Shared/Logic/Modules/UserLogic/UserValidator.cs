using System.Text.RegularExpressions;

namespace SA.Shared.Logic.Modules.UserLogic
{
    /// <summary>
    /// Nickname and text checks; both escape the input before matching, so the patterns see escaped
    /// text.
    /// </summary>
    public static class UserValidator
    {
        /// <summary>
        /// Escape turns a space into a backslash and a space; the optional group accepts one such
        /// escaped space before each further run of letters and digits.
        /// </summary>
        private static readonly Regex ValidNamePattern = new Regex(@"^[\p{L}\d]*(\\ [\p{L}\d]+)*$", RegexOptions.None);
        private static readonly Regex SpecialSymbols = new Regex(@"^[\p{L}\d]*$", RegexOptions.None);

        private const RegexOptions SpecialSymbolsOptions = RegexOptions.None;

        /// <summary>
        /// Any character that Escape changes or that is not a letter or digit makes this true.
        /// </summary>
        public static bool ContainsSpecialSymbols(string str) => !SpecialSymbols.IsMatch(Regex.Escape(str));

        public static bool ValidName(string name) => ValidNamePattern.IsMatch(Regex.Escape(name));
    }
}
