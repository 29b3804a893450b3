using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace BriteRen.Droid.Views.CustomComponents
{
    /// <summary>
    /// When Expanded, the list measures at the full height of its items and does not scroll
    /// itself, so it can sit inside a scrolling parent.
    /// </summary>
    public class MvxExpandableHeightRecyclerView : MvxRecyclerView
    {
        private bool _expanded;

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                NestedScrollingEnabled = !value;
                RequestLayout();
            }
        }

        public MvxExpandableHeightRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MvxExpandableHeightRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected MvxExpandableHeightRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnMeasure(int widthSpec, int heightSpec)
        {
            if (!Expanded)
            {
                base.OnMeasure(widthSpec, heightSpec);
                return;
            }

            // The largest size a measure spec can carry, as an upper bound only.
            base.OnMeasure(widthSpec, MeasureSpec.MakeMeasureSpec(int.MaxValue >> 2, MeasureSpecMode.AtMost));
            LayoutParameters.Height = MeasuredHeight;
        }
    }
}
