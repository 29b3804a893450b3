/*
 * Shows a full gallery of images with a row of small images, starting at a chosen image. Prepare
 * loads the images, the start index and the title from Parameters. A click on a small item sets
 * SelectedIndex from that item and raises OnSelectedIndexChanged so the view can follow. The title
 * falls back to ShootImagesTitle whenever none is given.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class GalleryViewModel : BaseListViewModel<SmallGalleryItemViewModel, GalleryViewModel.Parameters>
    {
        public class Parameters
        {
            public int SelectedIndex { get; set; }
            public IEnumerable<SmallGalleryItemViewModel> Images { get; set; }
            public string ImageName { get; set; }
        }

        private int _selectedIndex;
        private string _pageTitle;
        public event IndexChanged OnSelectedIndexChanged;

        public int SelectedIndex
        {
            get => _selectedIndex;
            set => SetProperty(ref _selectedIndex, value);
        }

        public string PageTitle
        {
            // The getter also stores the fallback title in the field. Because it does not go
            // through SetProperty, this raises no change event.
            get => _pageTitle = string.IsNullOrWhiteSpace(_pageTitle)
                ? StringResources.ShootImagesTitle
                : _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }

        /// <summary>
        /// The row of small images is shown only when there are at least two items.
        /// </summary>
        public bool ShowSmallGallery => ItemsCount > 1;

        public GalleryViewModel(
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService) :
            base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
        }

        public override void Prepare(Parameters parameter)
        {
            if (parameter is null) return;

            SelectedIndex = parameter.SelectedIndex;

            // Null or empty Images give an empty collection rather than null, so Items is always
            // set after a non-null Prepare.
            Items = parameter.Images?.Any() == true
                ? new MvvmCross.Core.ViewModels.MvxObservableCollection<SmallGalleryItemViewModel>(parameter.Images)
                : new MvvmCross.Core.ViewModels.MvxObservableCollection<SmallGalleryItemViewModel>();

            // ShowSmallGallery is computed from the item count, so it is raised after Items is
            // replaced.
            RaisePropertyChanged(() => ShowSmallGallery);

            PageTitle = parameter.ImageName ?? string.Empty;
        }

        protected override Task OnItemClickAsync(SmallGalleryItemViewModel item)
        {
            AnalyticsService.TrackEvent("Gallery", new Dictionary<string, string>
            {
                {"Click", "Selects gallery item"}
            });

            // The index comes from the clicked item's own SelectedIndex, not its position in
            // Items. OnSelectedIndexChanged then tells listeners to move to that image.
            SelectedIndex = item.SelectedIndex;
            OnSelectedIndexChanged?.Invoke();
            // Returns a completed task, since nothing here awaits.
            return Task.FromResult(0);
        }

        public delegate void IndexChanged();
    }
}
