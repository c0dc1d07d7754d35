/*
 * Parses the string as an int through int.TryParse, called as an extension.
 */
namespace SolroLin.Mobile
{
    public static class StringExtensions
    {
        public static bool TryParse(this string value, out int result)
        {
            return int.TryParse(value, out result);
        }
    }
}
