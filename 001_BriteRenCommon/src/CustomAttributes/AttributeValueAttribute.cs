using System;

namespace BriteRen.Common.CustomAttributes
{
    /// <summary>
    /// Custom attribute to set the value a layout attribute uses to name an enum option
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class AttributeValueAttribute : Attribute
    {
        public AttributeValueAttribute(string value)
        {
            this.Value = value;
        }

        public string Value { get; private set; }
    }
}
