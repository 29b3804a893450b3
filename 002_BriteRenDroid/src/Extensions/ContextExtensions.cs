using Android.Content;
using Android.Util;

namespace BriteRen.Droid.Extensions
{
    public static class ContextExtensions
    {
        /// <summary>
        /// Converts density-independent pixels to pixels for the context's screen density.
        /// </summary>
        public static float ConvertDpToPixels(this Context context, float dp)
        {
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, context.Resources.DisplayMetrics);
        }
    }
}
