/*
 * Shows the alerts view model as a dialog over the main screen's host activity. When the dialog is
 * built, it converts the view model's image size options from dp to pixels once per fragment
 * instance. It then gives the alerts recycler view its alert item template selector.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views
{
    [MvxDialogFragmentPresentation(ActivityHostViewModelType = typeof(MainScreenViewModel))]
    public class AlertsDialogFragment : BaseDialogFragment<AlertsViewModel>
    {
        /// <summary>
        /// Stops the dp-to-pixel conversion from running twice. A second pass would treat pixels as
        /// dp, so at density 2 a width of 100 dp would become 200 and then 400.
        /// </summary>
        private bool _setUpImageSize = true;

        protected override int LayoutId => Resource.Layout.fragment_alerts;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);

            if (_setUpImageSize)
            {
                _setUpImageSize = false;

                // Each image option's size is rewritten in place on the shared view model, so the
                // view model holds pixel values from here on.
                ViewModel.CloudinaryOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.CloudinaryOptions.Height);
                ViewModel.CloudinaryOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.CloudinaryOptions.Width);

                ViewModel.SyndicateOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Height);
                ViewModel.SyndicateOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Width);

                ViewModel.LocationCoverImageOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.LocationCoverImageOptions.Height);
                ViewModel.LocationCoverImageOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.LocationCoverImageOptions.Width);
                ViewModel.LocationCoverImageOptions.CornerRadius = (int)Context.ConvertDpToPixels(ViewModel.LocationCoverImageOptions.CornerRadius);
            }

            // The recycler view is looked up on the dialog, so the dialog built by the base class
            // must already hold the inflated layout.
            var recyclerView = dialog.FindViewById<MvxRecyclerView>(Resource.Id.alerts_recycler_view);
            recyclerView.ItemTemplateSelector = new AlertTemplateSelector();

            return dialog;
        }
    }
}
