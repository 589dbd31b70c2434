/*
 * Reports whether the pattern occurs anywhere in the input, compiling a new Regex on every call.
 */
using System.Text.RegularExpressions;
namespace quasalin.Utility
{
    /// <summary>
    /// Summary description for SimplexRegex.
    /// </summary>
    public class SimplexRegex
    {
        public static bool IsMatch(string strIn, string reg)
        {
            Regex regMatch = new Regex(reg);
            Match matchResult = regMatch.Match(strIn);
            return matchResult.Success;
        }
    }
}
