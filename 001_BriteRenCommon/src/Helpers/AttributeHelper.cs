/*
 * Turns an enum value into display text by finding the enum field whose name matches the value's
 * ToString and reading its CaptionAttribute, whose Label is then resolved as a string-resource
 * key.
 */
using System;
using System.Linq;
using System.Reflection;
using BriteRen.Common.CustomAttributes;

namespace BriteRen.Common.Helpers
{
    public static class AttributeHelper
    {
        public static string GetCaption(this System.Enum enumerationValue)
        {
            var attribute = enumerationValue.GetCustomAttribute<CaptionAttribute>();
            // Values with no matching field or no CaptionAttribute fall back to the plain enum
            // name.
            if (attribute == null) return enumerationValue.ToString();
            if (!string.IsNullOrEmpty(attribute.Label))
                return ViewModels.StringResourceHelpers.GetValueFromKey(attribute.Label);
            return attribute.Label ?? string.Empty;
        }

        private static TAttribute GetCustomAttribute<TAttribute>(this System.Enum enumerationValue)
            where TAttribute : Attribute
        {
            var memberInfo = enumerationValue.GetType().GetRuntimeFields()
                .SingleOrDefault(f => f.Name == enumerationValue.ToString());
            return memberInfo?.GetCustomAttribute<TAttribute>();
        }
    }
}
