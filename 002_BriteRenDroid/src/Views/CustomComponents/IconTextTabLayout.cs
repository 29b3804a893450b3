using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views.CustomComponents
{
    /// <summary>
    /// Tab layout whose tabs can carry a count badge next to their title.
    /// </summary>
    public class IconTextTabLayout : TabLayout
    {
        public IconTextTabLayout(Context context) : base(context)
        {
        }

        public IconTextTabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IconTextTabLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected IconTextTabLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Shows the amount in a badge on the tab, or hides the badge when it is zero or less. A
        /// tab index outside the tabs is ignored.
        /// </summary>
        public void SetIndicatorAmount(int tabIndex, int amount)
        {
            var tab = GetTabAt(tabIndex);
            if (tab == null)
            {
                return;
            }

            if (tab.CustomView == null)
            {
                tab.SetCustomView(CreateTabView(tab.Text));
            }

            var badge = tab.CustomView.FindViewWithTag(BadgeTag) as TextView;
            badge.Text = amount.ToString();
            badge.Visibility = amount > 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        private const string BadgeTag = "badge";

        /// <summary>
        /// The title view has the id android:id/text1, so the tab layout still fills in the tab's
        /// title for it.
        /// </summary>
        private View CreateTabView(string title)
        {
            var view = new LinearLayout(Context)
            {
                Orientation = Orientation.Horizontal
            };
            view.SetGravity(GravityFlags.Center);

            var titleView = new TextView(Context)
            {
                Id = Android.Resource.Id.Text1,
                Text = title
            };
            view.AddView(titleView);

            var background = new GradientDrawable();
            background.SetShape(ShapeType.Oval);
            background.SetColor(Color.Red.ToArgb());

            var size = (int)Context.ConvertDpToPixels(18);
            var badge = new TextView(Context)
            {
                Tag = BadgeTag,
                Gravity = GravityFlags.Center,
                Background = background,
                Visibility = ViewStates.Gone
            };
            badge.SetTextColor(Color.White);
            badge.SetTextSize(ComplexUnitType.Sp, 10);
            badge.SetMinWidth(size);
            view.AddView(badge, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, size)
            {
                MarginStart = (int)Context.ConvertDpToPixels(4)
            });

            return view;
        }
    }
}
