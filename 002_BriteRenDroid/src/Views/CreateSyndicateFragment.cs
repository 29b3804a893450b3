/*
 * Shows the create-syndicate screen inside the shoots container's content frame. When its view is
 * built, it converts the gun image size held by the view model once and wires the exit icon to the
 * host activity's close command.
 */
using Android.OS;
using Android.Runtime;
using Android.Widget;

using MvvmCross.Droid.Views.Attributes;

using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views
{
    [MvxFragmentPresentationAttribute(
        typeof(ShootsContainerViewModel),
        Resource.Id.content_frame,
        true,
        exitAnimation: Resource.Animation.slide_out_to_right,
        popEnterAnimation: Resource.Animation.slide_in_from_left)]
    [Register("briteren.droid.views.CreateSyndicateFragment")]
    public class CreateSyndicateFragment : BaseFragment<CreateSyndicateViewModel>
    {
        /// <summary>
        /// Guards the size conversion below so it runs only once per fragment instance.
        /// </summary>
        private bool _setUpImageSize = true;

        protected override int LayoutId => Resource.Layout.Fragment_CreateSyndicate;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // `OnCreateView` can run again on the same instance. Without the flag, the stored
            // values, which are already converted, would be passed through `ConvertDpToPixels` a
            // second time.
            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                ViewModel.GunOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.GunOptions.Height);
                ViewModel.GunOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.GunOptions.Width);
            }

            var exitButton = view.FindViewById<ImageView>(Resource.Id.exitIconImageView);
            // Closes through the hosting activity's view model, not this fragment's own view
            // model.
            exitButton.Click += (sender, e) => Activity.ViewModel.CloseCommand.Execute();

            return view;
        }
    }
}
