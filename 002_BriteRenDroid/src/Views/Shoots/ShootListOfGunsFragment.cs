/*
 * Shows the participant list ("guns") for a shoot in an expandable-height list. When the view
 * model raises ShowGunOptions, a GunOptionsCustomDialog opens with the selected gun, the user
 * info, and the view model's chat and remove commands. An offline banner is shown or hidden from
 * IsConnectedToInternet, instantly on resume and animated when the property changes.
 */
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;
using BriteRen.Common.Enum;
using BriteRen.Droid.Helpers;
using BriteRen.Droid.Views.CustomComponents;
using BriteRen.Droid.Views.CustomComponents.CustomDialogs;
using BriteRen.Droid.Views.Offline;
using static Android.Views.ViewGroup;

namespace BriteRen.Droid.Views.Shoots
{
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.ShootContentFrame, addToBackStack: true, exitAnimation: Resource.Animation.slide_out_to_right, popEnterAnimation: Resource.Animation.slide_in_from_left)]
    [Register("briteren.droid.views.ShootListOfGunsFragment")]
    public class ShootListOfGunsFragment : BaseFragment<ShootListOfGunsViewModel>
    {
        private View _view = null;
        private MvxExpandableHeightListView _expandableHeightList;
        private bool _setUpImageSize = true;
        private GunOptionsCustomDialog _customDialog;
        private TextView _offlineBannerView;

        protected override int LayoutId => Resource.Layout.shoot_list_of_guns;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _view = base.OnCreateView(inflater, container, savedInstanceState);
            // When the base class produces no view, none of the control lookups or subscriptions
            // run.
            if (_view == null)
                return null;
            _offlineBannerView = _view.FindViewById<TextView>(Resource.Id.offlineBanner);
            _expandableHeightList = _view.FindViewById<MvxExpandableHeightListView>(Resource.Id.gunParticipantListView);
            _expandableHeightList.Expanded = true;

            // Subscribed once per fragment, so a recreated view adds no second handler.
            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                // The sender carries the InviteOptions for the tapped gun; the second event
                // argument is not used.
                ViewModel.ShowGunOptions += (sender, action) =>
                {
                    OnGunOptionsClick(sender as InviteOptions);
                };
            }
            // Removing the handler before adding it keeps a single handler when the view is
            // created again for the same view model.
            ViewModel.PropertyChanged -= DoOnViewModelPropertyChanged;
            ViewModel.PropertyChanged += DoOnViewModelPropertyChanged;
            return _view;
        }

        public override void OnResume()
        {
            base.OnResume();
            SetupOfflineBanner();
        }

        private void DoOnViewModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case nameof(ViewModel.IsConnectedToInternet):
                    AnimationHelpers.AnimateViewVisibility(_offlineBannerView, !ViewModel.IsConnectedToInternet, 300);
                    break;
            }
        }

        private void OnGunOptionsClick(InviteOptions inviteOptions)
        {
            // A new dialog is built on every tap. The field holds only the most recent one.
            _customDialog = new GunOptionsCustomDialog(_view.Context, inviteOptions.SelectedGun, ViewModel.OpenChatCommand, ViewModel.RemoveGunCommand, inviteOptions.UserInfo);
            _customDialog.Show();
        }

        private void SetupOfflineBanner()
        {
            // The banner appears without animation, and only when offline. Going back online is
            // handled by DoOnViewModelPropertyChanged.
            if (!ViewModel.IsConnectedToInternet)
                AnimationHelpers.AnimateViewVisibility(_offlineBannerView, !ViewModel.IsConnectedToInternet, 0);
        }
    }
}
