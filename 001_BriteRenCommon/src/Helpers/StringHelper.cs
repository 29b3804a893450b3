using System.IO;
using System.Linq;

namespace BriteRen.Common.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        /// The last path segment without its extension, e.g. ".../upload/v1/abc.jpg" gives "abc".
        /// </summary>
        public static string GetImageIdFromUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return url;

            var lastSegment = url.Split('?')[0].TrimEnd('/').Split('/').Last();
            return Path.GetFileNameWithoutExtension(lastSegment);
        }

        public static string Pluralize(this string word, int count)
        {
            return count == 1 ? word : $"{word}s";
        }

        /// <summary>
        /// Keeps the digits (and a leading +) and turns a +44 or 0044 prefix into the leading 0.
        /// </summary>
        public static string StandardizePhoneNumber(this string phoneNumber)
        {
            if (string.IsNullOrWhiteSpace(phoneNumber))
                return phoneNumber;

            var trimmed = phoneNumber.Trim();
            var digits = new string(trimmed.Where(char.IsDigit).ToArray());

            if (trimmed.StartsWith("+44"))
                return "0" + digits.Substring(2).TrimStart('0');
            if (digits.StartsWith("0044"))
                return "0" + digits.Substring(4).TrimStart('0');
            return trimmed.StartsWith("+") ? "+" + digits : digits;
        }
    }
}
