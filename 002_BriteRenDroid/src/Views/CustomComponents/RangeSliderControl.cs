/*
 * A touch on Down picks the nearer thumb. Move and Up then turn the touch's x into a fraction of
 * the track, then into an absolute value. That value goes through SetSelectedMinValue or
 * SetSelectedMaxValue, which clamp it back to a fraction and raise the matching event. OnDraw and
 * hit testing map the fractions to screen x, insetting the track by the thumb radius so a thumb at
 * either end stays inside the padding.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views.CustomComponents
{
    /// <summary>
    /// A horizontal track with two draggable thumbs choosing a range between AbsoluteMinValue
    /// and AbsoluteMaxValue (0 to 100 unless the layout sets app:absoluteMinValue and
    /// app:absoluteMaxValue). The selection is kept as fractions of the track, so changing the
    /// absolute range keeps the thumbs where they are.
    /// </summary>
    public class RangeSliderControl : View
    {
        private float _absoluteMinValue;
        private float _absoluteMaxValue = 100;
        /// <summary>
        /// Both fractions stay within 0 to 1, with the lower never above the upper; the two setters
        /// keep this.
        /// </summary>
        private float _normalizedMinValue;
        private float _normalizedMaxValue = 1;
        /// <summary>
        /// Null when no thumb is being dragged. It is set on Down, cleared on Up or Cancel, and the
        /// pressed thumb is drawn at full size.
        /// </summary>
        private Thumb? _pressedThumb;

        private Paint _paint;
        private float _thumbRadius;
        private float _lineHeight;

        public event EventHandler LowerValueChanged;
        public event EventHandler UpperValueChanged;

        public float AbsoluteMinValue
        {
            get { return _absoluteMinValue; }
            // Only redraws; the stored fractions are untouched, so the selected values rescale.
            // For example, with a range of 0 to 100 and the lower thumb at 0.25 (value 25),
            // raising the maximum to 200 makes it 50.
            set
            {
                _absoluteMinValue = value;
                Invalidate();
            }
        }

        public float AbsoluteMaxValue
        {
            get { return _absoluteMaxValue; }
            set
            {
                _absoluteMaxValue = value;
                Invalidate();
            }
        }

        public RangeSliderControl(Context context) : base(context)
        {
            Initialize(context, null);
        }

        public RangeSliderControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        public RangeSliderControl(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize(context, attrs);
        }

        public RangeSliderControl(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize(context, attrs);
        }

        protected RangeSliderControl(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public float GetSelectedMinValue()
        {
            // Example: with a range of 0 to 100 and a lower fraction of 0.3, this gives 30.
            return ToAbsolute(_normalizedMinValue);
        }

        public float GetSelectedMaxValue()
        {
            return ToAbsolute(_normalizedMaxValue);
        }

        /// <summary>
        /// Clamped between the absolute minimum and the upper thumb.
        /// </summary>
        public void SetSelectedMinValue(float value, bool fireEvent)
        {
            // Example: with a range of 0 to 100 and the upper thumb at 0.6, a value of 80 becomes
            // 0.8 and is capped at 0.6 (60), while -10 becomes -0.1 and is raised to 0. No cap at
            // 1 is needed because the upper fraction never exceeds 1.
            _normalizedMinValue = Math.Max(0, Math.Min(ToNormalized(value), _normalizedMaxValue));
            Invalidate();

            // The event fires even when the clamped value is unchanged.
            if (fireEvent)
            {
                LowerValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clamped between the lower thumb and the absolute maximum.
        /// </summary>
        public void SetSelectedMaxValue(float value, bool fireEvent)
        {
            // Example: with the lower thumb at 0.4, a value of 20 on a range of 0 to 100 is raised
            // to 0.4, and 150 is capped at 1.
            _normalizedMaxValue = Math.Min(1, Math.Max(ToNormalized(value), _normalizedMinValue));
            Invalidate();

            if (fireEvent)
            {
                UpperValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var width = MeasureSpec.GetSize(widthMeasureSpec);
            // Tall enough for a full-size thumb plus vertical padding; the width takes whatever
            // the spec offers.
            var height = (int)(2 * _thumbRadius) + PaddingTop + PaddingBottom;
            // ResolveSize lets an exact or at-most height from the parent override this.
            SetMeasuredDimension(width, ResolveSize(height, heightMeasureSpec));
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            var centerY = Height / 2f;
            var minX = ToScreenX(_normalizedMinValue);
            var maxX = ToScreenX(_normalizedMaxValue);

            _paint.Color = Color.LightGray;
            // The grey track runs between the centres of the two furthest thumb positions.
            canvas.DrawRect(PaddingLeft + _thumbRadius, centerY - _lineHeight / 2, Width - PaddingRight - _thumbRadius, centerY + _lineHeight / 2, _paint);

            // The highlight colour stays on the paint for the selected segment and both thumbs.
            _paint.Color = new Color(ContextCompat.GetColor(Context, Resource.Color.perano));
            canvas.DrawRect(minX, centerY - _lineHeight / 2, maxX, centerY + _lineHeight / 2, _paint);

            // A resting thumb is drawn at 85% of the radius and grows to full size while dragged;
            // the measured height fits the full size.
            canvas.DrawCircle(minX, centerY, _pressedThumb == Thumb.Lower ? _thumbRadius : _thumbRadius * 0.85f, _paint);
            canvas.DrawCircle(maxX, centerY, _pressedThumb == Thumb.Upper ? _thumbRadius : _thumbRadius * 0.85f, _paint);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (!Enabled)
            {
                // A disabled slider claims no touches, so they pass to other views.
                return false;
            }

            switch (e.Action)
            {
                case MotionEventActions.Down:
                    _pressedThumb = FindThumb(e.GetX());
                    if (_pressedThumb == null)
                    {
                        // A touch out of reach of both thumbs is not claimed as a drag.
                        return base.OnTouchEvent(e);
                    }
                    // Keeps a scrolling parent from taking over the drag.
                    Parent?.RequestDisallowInterceptTouchEvent(true);
                    // Pressed updates the view's drawable state for the duration of the drag.
                    Pressed = true;
                    Invalidate();
                    return true;

                case MotionEventActions.Move:
                    if (_pressedThumb != null)
                    {
                        // The value updates live, raising an event at each step.
                        MoveThumb(e.GetX());
                    }
                    return true;

                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    if (_pressedThumb != null)
                    {
                        // The last touch position is applied before the drag ends.
                        MoveThumb(e.GetX());
                    }
                    _pressedThumb = null;
                    Pressed = false;
                    Invalidate();
                    return true;
            }

            return base.OnTouchEvent(e);
        }

        private void Initialize(Context context, IAttributeSet attrs)
        {
            _paint = new Paint(PaintFlags.AntiAlias);
            _thumbRadius = context.ConvertDpToPixels(12);
            _lineHeight = context.ConvertDpToPixels(4);

            // Code-only construction passes null attrs, so the field defaults of 0 and 100 apply;
            // they are also GetFloat's fallbacks when an attribute is absent.
            if (attrs != null)
            {
                var attributes = context.ObtainStyledAttributes(attrs, Resource.Styleable.RangeSliderControl);
                _absoluteMinValue = attributes.GetFloat(Resource.Styleable.RangeSliderControl_absoluteMinValue, _absoluteMinValue);
                _absoluteMaxValue = attributes.GetFloat(Resource.Styleable.RangeSliderControl_absoluteMaxValue, _absoluteMaxValue);
                // A TypedArray must be recycled once read.
                attributes.Recycle();
            }
        }

        /// <summary>
        /// The thumb within reach of the touch; when both are equally near, the one on the side
        /// of the touch.
        /// </summary>
        private Thumb? FindThumb(float touchX)
        {
            // Distances are measured from the touch to each thumb's centre; the reach is one thumb
            // diameter.
            var minDistance = Math.Abs(touchX - ToScreenX(_normalizedMinValue));
            var maxDistance = Math.Abs(touchX - ToScreenX(_normalizedMaxValue));
            var reach = _thumbRadius * 2;

            if (minDistance > reach && maxDistance > reach)
            {
                return null;
            }
            // Equal distances usually mean the thumbs overlap. For example, with both at x = 200,
            // a touch at 190 picks the lower thumb and one at 210 picks the upper, so the drag can
            // separate them.
            if (minDistance == maxDistance)
            {
                return touchX < ToScreenX(_normalizedMinValue) ? Thumb.Lower : Thumb.Upper;
            }
            return minDistance < maxDistance ? Thumb.Lower : Thumb.Upper;
        }

        private void MoveThumb(float touchX)
        {
            // Converting to an absolute value and back through the setter reuses its clamping
            // against the other thumb.
            var value = ToAbsolute(ToNormalizedFromScreen(touchX));

            if (_pressedThumb == Thumb.Lower)
            {
                SetSelectedMinValue(value, true);
            }
            else
            {
                SetSelectedMaxValue(value, true);
            }
        }

        private float ToAbsolute(float normalized)
        {
            return _absoluteMinValue + normalized * (_absoluteMaxValue - _absoluteMinValue);
        }

        private float ToNormalized(float value)
        {
            var range = _absoluteMaxValue - _absoluteMinValue;
            // A zero range would divide by zero, so every value maps to the start of the track.
            return range == 0 ? 0 : (value - _absoluteMinValue) / range;
        }

        private float ToScreenX(float normalized)
        {
            // Example: with left and right padding of 10, a radius of 30 and a width of 400, the
            // track width is 320, so a fraction of 0.5 is drawn at x = 10 + 30 + 160 = 200.
            return PaddingLeft + _thumbRadius + normalized * TrackWidth;
        }

        private float ToNormalizedFromScreen(float screenX)
        {
            // Clamping to 0 to 1 pins a thumb at the track's end when the finger goes past it. A
            // view narrower than two thumbs has no track, so the result is 0.
            return TrackWidth <= 0 ? 0 : Math.Max(0, Math.Min(1, (screenX - PaddingLeft - _thumbRadius) / TrackWidth));
        }

        /// <summary>
        /// The span between the leftmost and rightmost possible thumb centres.
        /// </summary>
        private float TrackWidth => Width - PaddingLeft - PaddingRight - 2 * _thumbRadius;
    }
}
