using System.Net;
using System.Text.RegularExpressions;

namespace SolroLin.Mobile
{
    /// <summary>
    /// Turns HTML markup into its plain text.
    /// </summary>
    public static class HtmlStripper
    {
        public static string Strip(string html)
        {
            if (html == null)
                return string.Empty;
            return WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty));
        }
    }
}
