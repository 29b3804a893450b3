/*
 * A bottom-sheet dialog built from code. Each subclass constructor calls AddOption once per
 * choice, and each call appends a full-width row to one vertical layout, so the call order is the
 * order shown. OnStart then places the window at the bottom of the screen. Every tap closes the
 * dialog before its action runs. A null action only closes it, and the subclasses use that for
 * Cancel.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views.CustomComponents.CustomDialogs
{
    /// <summary>
    /// A bottom sheet of tappable options; tapping one closes the dialog, then runs the option.
    /// </summary>
    public abstract class OptionsCustomDialog : Dialog
    {
        private readonly LinearLayout _options;

        protected OptionsCustomDialog(Context context) : base(context)
        {
            // Android requires window features to be requested before any content view is set.
            RequestWindowFeature((int)WindowFeatures.NoTitle);

            _options = new LinearLayout(context)
            {
                Orientation = Orientation.Vertical
            };
            _options.SetBackgroundColor(Color.White);
            SetContentView(_options);
            // A tap outside the options cancels the dialog without running any action.
            SetCanceledOnTouchOutside(true);
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Full width along the bottom edge; set once the window is shown so it is kept.
            Window.SetGravity(GravityFlags.Bottom);
            Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // A transparent window background removes the default dialog frame, so only the white
            // options column is drawn.
            Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
        }

        protected void AddOption(string text, Action onSelected)
        {
            // 16dp, converted to pixels for this screen's density.
            var padding = (int)Context.ConvertDpToPixels(16);
            var option = new TextView(Context)
            {
                Text = text,
                Gravity = GravityFlags.Center
            };
            option.SetTextSize(ComplexUnitType.Sp, 17);
            option.SetTextColor(Color.Black);
            option.SetPadding(padding, padding, padding, padding);
            option.Click += (sender, e) =>
            {
                Dismiss();
                onSelected?.Invoke();
            };

            _options.AddView(option, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        }
    }
}
