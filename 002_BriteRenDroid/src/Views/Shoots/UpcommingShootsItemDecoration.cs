/*
 * Makes each upcoming-shoot row after the first overlap the one above it through a negative top
 * offset. The first row gets no offset, and its container is given a white background.
 */
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using FFImageLoading.Extensions;
using Android.Widget;

namespace BriteRen.Droid.Views.Shoots
{
    class UpcommingShootsItemDecoration : RecyclerView.ItemDecoration
    {
        /// <summary>
        /// Converted once for each decoration instance. At density 3, -22 dp becomes -66 px.
        /// </summary>
        private int _offset = -22.DpToPixels();

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            int position = parent.GetChildAdapterPosition(view);

            var layout = view.FindViewById<RelativeLayout>(Resource.Id.upcoming_shoot_list_item_container);

            if (position == 0)
            {
                if (layout != null)
                    layout.SetBackgroundColor(Color.White);
                return;
            }

            // Only the top offset is set, which pulls the row upward onto the previous one.
            outRect.Set(0, _offset, 0, 0);
        }
    }
}
