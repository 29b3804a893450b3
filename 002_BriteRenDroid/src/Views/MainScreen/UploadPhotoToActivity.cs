/*
 * Portrait screen listing upload targets. After the layout is created, it adds a decoration to the
 * list. Instead of changing spacing, the decoration toggles a cell's title, header border and
 * bottom-padding elevation depending on whether the cell is the first adapter position.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using BriteRen.Common.ViewModels;
using Orientation = Android.Support.V7.Widget.LinearLayoutManager;

namespace BriteRen.Droid.Views.MainScreen
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class UploadPhotoToActivity : BaseAppCompatActivity<UploadPhotoToViewModel>
    {
        private MvxRecyclerView _recyclerView;
        protected override int LayoutId => Resource.Layout.activity_upload_photo_to;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _recyclerView = FindViewById<MvxRecyclerView>(Resource.Id.upload_photo_to_recycler_view);
            // If the layout has no such list, FindViewById returns null and the decoration is
            // skipped.
            _recyclerView?.AddItemDecoration(new UploadPhotoToCellDecoration());
        }
    }

    class UploadPhotoToCellDecoration : RecyclerView.ItemDecoration
    {
        /// <summary>
        /// outRect is never modified, so the offsets stay at zero. This override is used only to
        /// adjust each cell's child views as it is laid out.
        /// </summary>
        public override void GetItemOffsets(Android.Graphics.Rect outRect, Android.Views.View view, RecyclerView parent, RecyclerView.State state)
        {
            var index = parent.GetChildAdapterPosition(view);
            TextView title = view.FindViewById<TextView>(Resource.Id.upload_section_cell_title);
            Android.Views.View border = view.FindViewById<Android.Views.View>(Resource.Id.upload_section_cell_header_border);
            Android.Views.View bottomPadding = view.FindViewById<Android.Views.View>(Resource.Id.background_bottom_padding);
            // Position 0 shows its title and keeps its border and elevation. Every other position
            // hides the header border and drops the bottom padding's elevation to 0.
            if (index == 0)
            {
                title.Visibility = Android.Views.ViewStates.Visible;
                return;
            }
            border.Visibility = Android.Views.ViewStates.Gone;
            bottomPadding.Elevation = 0;
        }
    }
}
