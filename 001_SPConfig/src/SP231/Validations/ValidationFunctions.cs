using System.Text.RegularExpressions;

namespace SPConfig.SP231.Validations
{
    /// <summary>
    /// Input filters of the grids' text cells.
    /// </summary>
    public static class ValidationFunctions
    {
        /// <summary>
        /// True rejects the typed text: it holds a character that rejectPattern matches.
        /// </summary>
        public static bool GetColumnValidation(string text, int caretIndex, string input, string rejectPattern)
        {
            return Regex.IsMatch(input, rejectPattern);
        }
    }
}
