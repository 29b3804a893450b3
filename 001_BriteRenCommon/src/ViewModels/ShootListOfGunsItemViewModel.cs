/*
 * Backs one row in a shoot's gun list, showing the gun's name and invitation status and deciding
 * whether the row's options can be used. It seeds its connectivity flag from IConnectivityService
 * and keeps the flag current through the service's change event. It subscribes in the constructor
 * and unsubscribes in ViewDisappearing. The options need both the caller's ShowOptions flag and a
 * live connection.
 */
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class ShootListOfGunsItemViewModel : BaseItemViewModel
    {
        private readonly IConnectivityService _connectivityService;
        private bool _isConnectedToInternet;
        private Gun _gun;
        private bool _showOptions;
        private IMvxCommand _cellOptionsTappedCommand;

        public bool IsConnectedToInternet
        {
            get => _isConnectedToInternet;
            set
            {
                SetProperty(ref _isConnectedToInternet, value);
                RaisePropertyChanged(() => IsGreyedOut);
                RaisePropertyChanged(() => IsOptionsAvailable);
            }
        }

        public Gun Gun
        {
            get => _gun;
            set
            {
                SetProperty(ref _gun, value);
                RaisePropertyChanged(() => UserStatus);
                RaisePropertyChanged(() => IsGreyedOut);
            }
        }
        public bool ShowOptions
        {
            get => _showOptions;
            set
            {
                SetProperty(ref _showOptions, value);
                RaisePropertyChanged(() => IsOptionsAvailable);
            }
        }

        /// <summary>
        /// A missing gun falls back to Cancelled, so the row is not greyed out, since only Declined
        /// greys it.
        /// </summary>
        public ShootInvitationStatus UserStatus => Gun?.Status ?? ShootInvitationStatus.Cancelled;
        public bool IsGreyedOut => UserStatus == ShootInvitationStatus.Declined;
        public bool IsOptionsAvailable => ShowOptions && IsConnectedToInternet;

        public IMvxCommand CellOptionsTappedCommand
        {
            get => _cellOptionsTappedCommand;
            set => SetProperty(ref _cellOptionsTappedCommand, value);
        }

        public ShootListOfGunsItemViewModel(Gun gun, bool showOptions, IConnectivityService connectivityService)
        {
            Caption = gun.GunName;
            Gun = gun;
            _connectivityService = connectivityService;
            // The current state is read before subscribing, so the flag is correct even if no
            // change event ever fires.
            IsConnectedToInternet = _connectivityService.HasInternetConnection;
            _connectivityService.InternetConnectionChanged += ConnectionChanged;
            ShowOptions = showOptions;
        }

        public override void ViewDisappearing()
        {
            // Detaches the handler added in the constructor, because otherwise the service keeps a
            // reference to this row and keeps updating it after the row leaves the screen.
            _connectivityService.InternetConnectionChanged -= ConnectionChanged;

            base.ViewDisappearing();
        }

        private void ConnectionChanged(object sender, bool isConnected)
        {
            IsConnectedToInternet = isConnected;
        }
    }
}
