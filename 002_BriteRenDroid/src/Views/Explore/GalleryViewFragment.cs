/*
 * Shows a gallery as two horizontal lists: a strip of small images and a large view that settles
 * on one item at a time. Both lists start at the view model's SelectedIndex. Afterwards only the
 * large list follows selection changes, through the view model's OnSelectedIndexChanged event. The
 * small strip is positioned only once, when the view is created.
 */
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;

namespace BriteRen.Droid.Views.Explore
{
    [MvxFragmentPresentation(
   typeof(ExploreDetailsContainerViewModel), 
   Resource.Id.content_frame, true,
   Resource.Animation.slide_in_from_right, 
   Resource.Animation.slide_out_to_right,
   Resource.Animation.slide_in_from_left, 
   Resource.Animation.slide_out_to_left)
    ]
    [Register("briteren.droid.views.GalleryViewFragment")]
    public class GalleryViewFragment : BaseFragment<GalleryViewModel>
    {
        RecyclerView _largeGalleryRecyclerView;

        protected override int LayoutId => Resource.Layout.fragment_gallery_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // Each RecyclerView needs its own layout manager instance;
            // GridLayoutManager.Horizontal is the same orientation constant LinearLayoutManager
            // takes.
            LinearLayoutManager smallGalleryLayoutManager = new LinearLayoutManager(view.Context, 
                                                                                    GridLayoutManager.Horizontal, 
                                                                                    false);
            
            LinearLayoutManager largeGalleryLayoutManager = new LinearLayoutManager(view.Context, 
                                                                                    GridLayoutManager.Horizontal, 
                                                                                    false);
            
            RecyclerView smallGalleryRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.galleryView_recyclerView);
            
            _largeGalleryRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.galleryViewLarge_recyclerView);

            smallGalleryRecyclerView.SetLayoutManager(smallGalleryLayoutManager);
            
            _largeGalleryRecyclerView.SetLayoutManager(largeGalleryLayoutManager);
            
            LinearSnapHelper snapHelper = new LinearSnapHelper();
            
            // The snap helper makes the large list come to rest aligned on a single item after a
            // scroll or fling.
            snapHelper.AttachToRecyclerView(_largeGalleryRecyclerView);
            
            // Asks for a position two before the selection, e.g. SelectedIndex 5 scrolls to 3; for
            // SelectedIndex 0 or 1 the requested position is negative.
            smallGalleryRecyclerView.ScrollToPosition(ViewModel.SelectedIndex - 2);
            
            _largeGalleryRecyclerView.ScrollToPosition(ViewModel.SelectedIndex);
            
            // A handler is added on every OnCreateView; it reads _largeGalleryRecyclerView, which
            // always holds the list from the newest view.
            ViewModel.OnSelectedIndexChanged += OnSelectedIndexChanged;

            return view;
        }

        void OnSelectedIndexChanged()
        {
            _largeGalleryRecyclerView.ScrollToPosition(ViewModel.SelectedIndex);
        }
    }
}
