/*
 * Sets up the MvvmCross IoC container when the app object is constructed, and picks the first
 * screen. One REST client instance and an AutoMapper mapper are registered as ready-made
 * singletons. App-wide services are built as singletons, and the remaining services are registered
 * as per-resolve types. An app start object is registered last, and it opens the sign-in
 * container.
 */
using AutoMapper;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using RestClient.Standard;
using BriteRen.Common.Adapters;
using BriteRen.Common.Configurations;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Transformers.Base;
using BriteRen.Common.ViewModels;

namespace BriteRen.Common
{
    public class App : MvxApplication
    {
        public App()
        {
            // One Flurl-based client is created here and shared by every consumer that resolves
            // IRestClient.
            var restClient = new FlurlRestClient();

            // Call RegisterTypes first-- our RegisterSingletons uses generic methods that register each type first
            RegisterTypes();
            RegisterSingletons(restClient);
            RegisterAppStart();
        }

        private void RegisterSingletons(IRestClient restClient)
        {
            Mvx.RegisterSingleton(restClient);
            // The mapper is configured from the assembly that contains AppStart, which is this
            // common assembly.
            Mvx.RegisterSingleton<IMapper>(MappingConfiguration.CreateMapper(new[] { typeof(AppStart).Assembly }));
            // ConstructAndRegisterSingleton builds each service immediately, in the listed order,
            // so their constructors run during app construction.
            Mvx.ConstructAndRegisterSingleton<IAuthenticationService, AuthenticationService>();
            Mvx.ConstructAndRegisterSingleton<IQuarryService, QuarryService>();
            Mvx.ConstructAndRegisterSingleton<IPushNotificationService, PushNotificationService>();
            Mvx.ConstructAndRegisterSingleton<IConnectivityService, ConnectivityService>();
            Mvx.ConstructAndRegisterSingleton<IOfflineCachingService, OfflineCachingService>();
            Mvx.ConstructAndRegisterSingleton<IExploreCacheService, ExploreCacheService>();
            // Unlike the services around it, analytics is only constructed on its first resolve.
            Mvx.LazyConstructAndRegisterSingleton<IAnalyticsService, AnalyticsService>();
            Mvx.ConstructAndRegisterSingleton<IChatService, ChatService>();
            
        }

        private void RegisterTypes()
        {
            // This is an open generic mapping: any closed ITransformer<A, B> resolves to
            // Transformer<A, B>.
            Mvx.RegisterType(typeof(ITransformer<,>), typeof(Transformer<,>));
            // RegisterType gives a new instance on every resolve, so these services keep no state
            // shared between consumers.
            Mvx.RegisterType<ILocationService, LocationService>();
            Mvx.RegisterType<IShootService, ShootService>();
            Mvx.RegisterType<IEnquiryService, EnquiryService>();
            Mvx.RegisterType<ISyndicateService, SyndicateService>();
            Mvx.RegisterType<IGunService, GunService>();
            Mvx.RegisterType<INotificationService, NotificationService>();
            Mvx.RegisterType<IDownloadService, DownloadService>();
            Mvx.RegisterType<ILocalStorageAdapter, FileStreamAdapter>();
            Mvx.RegisterType<ILocalStorageService, LocalStorageService>();
            Mvx.RegisterType<ICapturePictureService, CapturePictureService>();
            Mvx.RegisterType<IGuidelinesService, GuidelinesService>();
            Mvx.RegisterType<IEventDatabaseService, EventDatabaseService>();
            Mvx.RegisterType<IAdvertService, AdvertsService>();
            Mvx.RegisterType<IOfferService, OfferService>();
            
        }

        private void RegisterAppStart()
        {
            // MvvmCross resolves IMvxAppStart at startup and calls Start on it.
            Mvx.RegisterSingleton<IMvxAppStart>(new AppStart());
        }
    }

    public class AppStart : MvxNavigatingObject, IMvxAppStart
    {
        public void Start(object hint = null)
        {
            // The hint is ignored, so the first screen is always the sign-in container.
            ShowViewModel<SignInContainerViewModel>();
        }
    }
}
