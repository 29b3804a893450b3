using System;

namespace BriteRen.Common.CustomAttributes
{
    /// <summary>
    /// Custom attribute to set a caption for an enum option
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class CaptionAttribute : Attribute
    {
        public CaptionAttribute(string label)
        {
            this.Label = label;
        }

        /// <summary>
        /// Set once from the constructor; one caption per enum field.
        /// </summary>
        public string Label { get; private set; }
    }
}
