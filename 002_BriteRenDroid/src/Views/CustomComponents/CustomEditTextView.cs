/*
 * Builds a form field in code as a vertical stack: a frame holding the EditText with a red
 * asterisk over its end, then a red error line. The properties write straight through to these
 * child views. Initialize creates all of those views, so the setters work only on instances made
 * through the two Context constructors. Pressing the keyboard's Done action reaches the screen
 * through OnActionDone.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace BriteRen.Droid.Views.CustomComponents
{
    /// <summary>
    /// A text field with a required marker at its end and an error line below it. Screens bind
    /// EditText and ErrorTextView directly; the error line starts invisible and keeps its space.
    /// </summary>
    public class CustomEditTextView : LinearLayout
    {
        private TextView _requiredIndicator;

        public EditText EditText { get; private set; }

        public TextView ErrorTextView { get; private set; }

        /// <summary>
        /// Write-only; it sets the hint that the EditText shows while it is empty.
        /// </summary>
        public string HintMessage
        {
            set { EditText.Hint = value; }
        }

        /// <summary>
        /// Only the text changes; the error line's visibility stays as it was.
        /// </summary>
        public string ErrorMessage
        {
            set { ErrorTextView.Text = value; }
        }

        /// <summary>
        /// Shown by default.
        /// </summary>
        public bool ShowRequiredIndicator
        {
            // Gone also removes the asterisk's space, unlike Invisible.
            set { _requiredIndicator.Visibility = value ? ViewStates.Visible : ViewStates.Gone; }
        }

        /// <summary>
        /// Runs when the keyboard's Done action is pressed in the field.
        /// </summary>
        public EventHandler OnActionDone { get; set; }

        public CustomEditTextView(Context context) : base(context)
        {
            Initialize(context);
        }

        public CustomEditTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        /// <summary>
        /// The Android runtime uses this constructor to wrap an existing Java object; Initialize
        /// does not run, so the child views are not created here.
        /// </summary>
        protected CustomEditTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void ClearFocusEditText()
        {
            EditText.ClearFocus();
        }

        private void Initialize(Context context)
        {
            Orientation = Orientation.Vertical;

            EditText = new EditText(context)
            {
                ImeOptions = ImeAction.Done
            };
            // With ImeOptions set to Done, a single-line field shows a Done key instead of a
            // newline.
            EditText.SetSingleLine(true);
            EditText.SetBackgroundResource(Resource.Drawable.edit_text_rectangle);
            EditText.EditorAction += (sender, e) =>
            {
                // Other editor actions, and Done when no handler is set, stay unhandled, so the
                // platform's default behaviour still runs for them.
                e.Handled = e.ActionId == ImeAction.Done && OnActionDone != null;
                if (e.Handled)
                {
                    OnActionDone(this, EventArgs.Empty);
                }
            };

            _requiredIndicator = new TextView(context)
            {
                Text = "*"
            };
            _requiredIndicator.SetTextColor(Color.Red);

            var field = new FrameLayout(context);
            field.AddView(EditText, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            // The asterisk overlays the end of the field, centred vertically. Its margin is read
            // after the background is set, because a background drawable can change the padding.
            // This lines the asterisk up with the text inset.
            field.AddView(_requiredIndicator, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent,
                GravityFlags.End | GravityFlags.CenterVertical)
            {
                MarginEnd = EditText.PaddingEnd
            });
            AddView(field, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            // Invisible rather than Gone, so showing an error later does not push the views below
            // it down.
            ErrorTextView = new TextView(context)
            {
                Visibility = ViewStates.Invisible
            };
            ErrorTextView.SetTextColor(Color.Red);
            AddView(ErrorTextView, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        }
    }
}
