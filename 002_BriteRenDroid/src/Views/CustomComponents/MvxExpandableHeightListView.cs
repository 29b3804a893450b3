/*
 * List view that, once Expanded is set, takes the full height of all its rows instead of scrolling
 * within a bounded height. It also writes that height into its layout parameters, so the parent
 * lays it out at that size.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.Droid.Views;

namespace BriteRen.Droid.Views.CustomComponents
{
    /// <summary>
    /// When Expanded, the list measures at the full height of its rows, so it can sit inside a
    /// scrolling parent.
    /// </summary>
    public class MvxExpandableHeightListView : MvxListView
    {
        private bool _expanded;

        public bool Expanded
        {
            get { return _expanded; }
            // RequestLayout makes the new mode take effect on the next measure pass.
            set
            {
                _expanded = value;
                RequestLayout();
            }
        }

        public MvxExpandableHeightListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected MvxExpandableHeightListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (!Expanded)
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                return;
            }

            // int.MaxValue >> 2 (536870911) is the largest size a measure spec's 30 size bits can
            // hold. Under AtMost, the list measures at its natural full content height below that
            // bound.
            base.OnMeasure(widthMeasureSpec, MeasureSpec.MakeMeasureSpec(int.MaxValue >> 2, MeasureSpecMode.AtMost));
            // Fixes the measured full height in the layout parameters so the parent keeps it.
            LayoutParameters.Height = MeasuredHeight;
        }
    }
}
