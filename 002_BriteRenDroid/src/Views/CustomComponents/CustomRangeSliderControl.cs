/*
 * Exposes a range slider's selected bounds and absolute limits as plain float properties. Setting
 * MinSelectedValue or MaxSelectedValue forwards the value to the base setter with true and then
 * caches it in a field, which the getter returns. MinValue and MaxValue read and write the base
 * absolute limits directly. OnDraw catches and discards any exception thrown by the base drawing.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using System;

namespace BriteRen.Droid.Views.CustomComponents
{
    public class CustomRangeSliderControl : RangeSliderControl
    {
        /// <summary>
        /// The getters return these cached copies rather than reading back from the base control,
        /// so they reflect only values assigned through these properties.
        /// </summary>
        private float _minSelectedValue;
        private float _maxSelectedValue;

        public float MinSelectedValue
        {
            get { return _minSelectedValue; }
            set
            {
                SetSelectedMinValue(value, true);
                _minSelectedValue = value;
            }
        }

        public float MaxSelectedValue
        {
            get { return _maxSelectedValue; }
            set
            {
                // Assigning the current maximum again returns early without calling the base
                // setter, while the minimum setter always forwards.
                if (_maxSelectedValue == value) return;
                SetSelectedMaxValue(value, true);
                _maxSelectedValue = value;
            }
        }

        /// <summary>
        /// The absolute limits are not cached, unlike the selected values.
        /// </summary>
        public float MaxValue
        {
            get
            {
                return AbsoluteMaxValue;
            }
            set
            {
                AbsoluteMaxValue = value;
            }
        }

        public float MinValue
        {
            get
            {
                return AbsoluteMinValue;
            }
            set
            {
                AbsoluteMinValue = value;
            }
        }

        public CustomRangeSliderControl(Context context) : base(context)
        {
        }

        public CustomRangeSliderControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomRangeSliderControl(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public CustomRangeSliderControl(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected override void OnDraw(Canvas canvas)
        {
            try
            {
                base.OnDraw(canvas);
            }
            catch (Exception)
            {
            }
        }
    }
}
