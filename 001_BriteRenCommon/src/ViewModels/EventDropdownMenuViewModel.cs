using System;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Upload drop-down shown over the shoot galleries; the owning gallery sets the picture and
    /// what the upload button does.
    /// </summary>
    public class EventDropdownMenuViewModel : BaseViewModel<ViewModelParameterBase>
    {
        private string _imagePath;
        private bool _isUploading;

        public string ImagePath
        {
            get => _imagePath;
            set => SetProperty(ref _imagePath, value);
        }

        public bool IsUploading
        {
            get => _isUploading;
            set => SetProperty(ref _isUploading, value);
        }

        public Func<Task> UploadDelegate { get; set; }

        /// <summary>
        /// Does nothing while an upload is running.
        /// </summary>
        public IMvxAsyncCommand UploadCommand => new MvxAsyncCommand(
            () => IsUploading || UploadDelegate == null ? Task.FromResult(0) : UploadDelegate());

        public EventDropdownMenuViewModel(
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
        }
    }
}
