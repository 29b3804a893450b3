/*
 * Shows the last step of an enquiry inside either the More container or the Explore-details
 * container. After inflating, it styles the confirmation button from the view model's IsSend flag.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;

namespace BriteRen.Droid.Views
{
    [MvxFragmentPresentation(typeof(MoreContainerViewModel), Resource.Id.content_frame, true)]
    [MvxFragmentPresentation(typeof(ExploreDetailsContainerViewModel), Resource.Id.content_frame, true)]
    [Register(nameof(EnquiryFinalFragment))]
    public class EnquiryFinalFragment : BaseFragment<EnquiryFinalViewModel>
    {
        Button _confirmButton;

        protected override int LayoutId => Resource.Layout.enquiry_final_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // If inflation returns null, no views are looked up and no styling is applied.
            if (view != null)
            {
                FindViews(view);

                SetupScreen();
            }

            return view;
        }

        void FindViews(View view)
        {
            _confirmButton = view.FindViewById<Button>(Resource.Id.enquiryConfirmationButton);
        }

        void SetupScreen()
        {
            // When IsSend is true, the button gets the send background and white text. Otherwise
            // it gets the next background and keeps the text color from the layout.
            if (ViewModel.IsSend)
            {
                _confirmButton.SetBackgroundResource(Resource.Drawable.sendbutton);
                _confirmButton.SetTextColor(Color.White);
            }
            else
            {
                _confirmButton.SetBackgroundResource(Resource.Drawable.nextbutton);
            }
        }
    }
}
