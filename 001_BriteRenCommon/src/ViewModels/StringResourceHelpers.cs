/*
 * Resolves a display string by key. Keys starting with "Error" in any letter case are looked up in
 * ErrorResources, and all other keys in StringResources. A missing, empty or null result falls
 * back to the key itself, and a null key returns null.
 */
using System;
using BriteRen.Common.Resources;

namespace BriteRen.Common.ViewModels
{
    internal static class StringResourceHelpers
    {
        internal static string GetValueFromKey(string stringResourceKey)
        {
            string value = string.Empty;

            if (!string.IsNullOrEmpty(stringResourceKey))
            {
                if (stringResourceKey.StartsWith("Error", StringComparison.OrdinalIgnoreCase))
                {
                    value = ErrorResources.ResourceManager.GetString(stringResourceKey) ?? string.Empty;
                }
                else
                {
                    value = StringResources.ResourceManager.GetString(stringResourceKey) ?? stringResourceKey;
                }
            }

            if (string.IsNullOrEmpty(value))
            {
                value = stringResourceKey;
            }

            // Turns a literal backslash-n in the resource into a real line break, so "a\nb" as
            // written in the resource displays on two lines.
            return value?.Replace("\\n", "\n");
        }
    }
}
