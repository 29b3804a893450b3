/*
 * Passes each constructor straight to ViewPager and adds no behaviour of its own. The JNI-handle
 * constructor lets the Android runtime wrap an existing Java instance.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;

namespace BriteRen.Droid.Views.CustomComponents
{
    /// <summary>
    /// The main screen's tab pager.
    /// </summary>
    public class CustomViewPager : ViewPager
    {
        public CustomViewPager(Context context) : base(context)
        {
        }

        public CustomViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CustomViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
