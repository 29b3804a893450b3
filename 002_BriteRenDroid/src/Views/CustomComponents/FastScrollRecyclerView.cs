using System;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using BriteRen.Common.ViewModels;

namespace BriteRen.Droid.Views.CustomComponents
{
    /// <summary>
    /// A list with a "#", A-Z index down its right edge (drawn by
    /// FastScrollRecyclerViewItemDecoration from ScaledWidth, Sx, Sy, Section and ShowLetter).
    /// Touching a letter scrolls to the first item whose caption starts with it.
    /// </summary>
    public class FastScrollRecyclerView : MvxRecyclerView
    {
        private const string Sections = "#ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Width of the index column; letters are drawn at half of it.
        /// </summary>
        public float ScaledWidth { get; private set; }

        /// <summary>
        /// Left edge of the index column.
        /// </summary>
        public float Sx { get; private set; }

        /// <summary>
        /// Top of the index column.
        /// </summary>
        public float Sy { get; private set; }

        /// <summary>
        /// The letter last touched in the index.
        /// </summary>
        public string Section { get; private set; }

        /// <summary>
        /// True while a finger is on the index, so the touched letter is highlighted.
        /// </summary>
        public bool ShowLetter { get; private set; }

        public FastScrollRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FastScrollRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected FastScrollRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // Each letter takes one row of half the column width; all rows fit the height, at
            // most at a 16sp letter size.
            var rowHeight = (float)(h - PaddingTop - PaddingBottom) / (Sections.Length + 1);
            var maxRowHeight = TypedValue.ApplyDimension(ComplexUnitType.Sp, 16, Resources.DisplayMetrics);
            ScaledWidth = 2 * Math.Min(rowHeight, maxRowHeight);
            Sx = w - PaddingRight - ScaledWidth;
            Sy = 0;
        }

        /// <summary>
        /// A touch on the index is taken before the rows under it can claim it.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down && e.GetX() >= Sx)
            {
                return true;
            }

            return base.OnInterceptTouchEvent(e);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    if (e.GetX() < Sx)
                    {
                        return base.OnTouchEvent(e);
                    }
                    ShowLetter = true;
                    ScrollToSection(e.GetY());
                    return true;

                case MotionEventActions.Move:
                    if (!ShowLetter)
                    {
                        return base.OnTouchEvent(e);
                    }
                    ScrollToSection(e.GetY());
                    return true;

                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    if (!ShowLetter)
                    {
                        return base.OnTouchEvent(e);
                    }
                    ShowLetter = false;
                    Invalidate();
                    return true;
            }

            return base.OnTouchEvent(e);
        }

        private void ScrollToSection(float y)
        {
            var rowHeight = ScaledWidth / 2;
            var index = rowHeight <= 0 ? 0 : (int)((y - Sy - PaddingTop) / rowHeight);
            Section = Sections[Math.Max(0, Math.Min(Sections.Length - 1, index))].ToString();

            var items = Adapter?.ItemsSource?.Cast<object>().ToList();
            var position = items?.FindIndex(item => item is BaseItemViewModel itemViewModel
                && itemViewModel.Caption.StartsWith(Section, StringComparison.OrdinalIgnoreCase)) ?? -1;
            if (position >= 0)
            {
                ScrollToPosition(position);
            }

            Invalidate();
        }
    }
}
