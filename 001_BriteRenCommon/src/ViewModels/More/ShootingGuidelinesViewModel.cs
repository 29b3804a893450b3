/*
 * Shows shooting guidelines. It fetches them when the view appears, lists them as selectable
 * topics, and displays the selected guideline's caption, image and description. Building the list
 * selects the first guideline, and clicking a topic selects it and closes the topic picker. Each
 * selection sets Title, GuidelineImage and Description, and records the title to analytics.
 * ToogleTopicPickerCommand flips ShowTopics to open or close the picker.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels.More
{
    public class ShootingGuidelinesViewModel : BaseListViewModel<GuidelineItemViewModel, ViewModelParameterBase>
    {
        private readonly IGuidelinesService _guidelineService;

        string _description;
        string _guidelineImage;
        bool _showTopics;

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public string GuidelineImage
        {
            get => _guidelineImage;
            set
            {
                // Image and HasGuidelineImage are both computed from this value, so both are
                // re-raised with it.
                SetProperty(ref _guidelineImage, value);
                RaisePropertyChanged(() => Image);
                RaisePropertyChanged(() => HasGuidelineImage);
            }
        }

        public bool ShowTopics
        {
            get => _showTopics;
            set => SetProperty(ref _showTopics, value);
        }

        /// <summary>
        /// A new default CloudinaryOptions is built on each read, with the bundled empty-shoot
        /// image as the default.
        /// </summary>
        public string Image => GuidelineImage.ToCloudinaryUrlWithDefaultImage("res:empty_shoot.jpg", new CloudinaryOptions());
        /// <summary>
        /// A null, empty or whitespace-only image counts as no image.
        /// </summary>
        public bool HasGuidelineImage => !string.IsNullOrWhiteSpace(GuidelineImage);

        public IMvxCommand ToogleTopicPickerCommand => new MvxCommand(() => ShowTopics = !ShowTopics);

        public ShootingGuidelinesViewModel(IGuidelinesService guidelineService,
                                           IMvxNavigationService navigationService,
                                           IUserInteractionService userInteractionService,
                                           IPushNotificationService pushNotificationService,
                                           IPlatformService platformService,
                                           IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService) => _guidelineService = guidelineService;

        public async override void ViewAppeared()
        {
            try
            {
                // Loading is turned on before the fetch and cleared in the finally block whether
                // the fetch succeeds or throws.
                Loading = true;
                var guidelines = await _guidelineService.GetGuidelinesAsync();
                // An empty result leaves the list and the current selection unchanged.
                if (guidelines.Count > 0)
                {
                    BuildShootingGuidelines(guidelines);
                }
            }
            catch (System.Exception e)
            {
                var information = new Dictionary<string, string> { { "ShootingGuidelines", "ViewAppeared Exception" } };
                AnalyticsService.TrackError(e, information);
            }
            finally
            {
                Loading = false;
            }
        }


        protected override Task OnItemClickAsync(GuidelineItemViewModel item)
        {
            // The clicked guideline is shown and the picker closed before the base click handling
            // runs.
            UpdateSelectedGuidelines(item);

            ShowTopics = false;
            return base.OnItemClickAsync(item);
        }

        void BuildShootingGuidelines(ICollection<Guidelines> guidelines)
        {
            var guidelineCollection = new MvxObservableCollection<GuidelineItemViewModel>();

            foreach (var guideline in guidelines)
            {
                guidelineCollection.Add(new GuidelineItemViewModel(guideline));
            }

            // The first guideline is selected before Items is assigned, so the header already
            // holds its caption, image and description when the list appears.
            UpdateSelectedGuidelines(guidelineCollection.FirstOrDefault());
            Items = guidelineCollection;
        }

        void UpdateSelectedGuidelines(GuidelineItemViewModel item)
        {
            // A null item, such as FirstOrDefault on an empty collection, leaves the current
            // selection and Title unchanged.
            if (item is null)
            {
                return;
            }

            Title = item.Caption;
            GuidelineImage = item.Image;
            Description = item.Description;
            // The analytics event carries Title, which at this point holds the caption just
            // selected.
            AnalyticsService.TrackEvent("ShootingGuidelines", new Dictionary<string, string> { { "Selected Guideline Title", Title } });
        }
    }
}
