/*
 * Static checks on form input: a loose e-mail shape test, and length tests that treat a null field
 * as empty.
 */
using System.Text.RegularExpressions;

namespace BriteRen.Common.Helpers
{
    public static class ValidationHelper
    {
        private static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public static bool ValidateEmail(string email)
        {
            // Null or blank input is invalid, and the value is trimmed before matching, so
            // surrounding spaces are accepted.
            return !string.IsNullOrWhiteSpace(email) && EmailRegex.IsMatch(email.Trim());
        }

        public static bool ValidateFieldLengthEquals(string field, int length)
        {
            return (field?.Length ?? 0) == length;
        }

        /// <summary>
        /// A null field counts as length 0.
        /// </summary>
        public static bool ValidateFieldLengthIsLessThan(string field, int length)
        {
            return (field?.Length ?? 0) < length;
        }
    }
}
