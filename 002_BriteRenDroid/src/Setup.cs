/*
 * Configures MvvmCross for the Android app. It supplies the custom view presenter, the core App, a
 * silent trace and a custom BackgroundDrawable binding. InitializeIoC fills the container in three
 * steps: platform singletons first, then the SQLite context with its repositories and storage
 * services, then per-resolve device services. Services built by ConstructAndRegisterSingleton
 * resolve their constructor arguments at once, so anything they take must already be registered
 * above them.
 */
using System;
using System.IO;
using Android.OS;
using BriteRen.Common;
using BriteRen.Common.Resources;
using MvvmCross.Droid.Platform;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Binding.Bindings.Target.Construction;
using BriteRen.Droid.CustomBindings;
using BriteRen.Common.Repositories;
using BriteRen.Droid.Services;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Droid.Presenters;
using BriteRen.Common.Database.Sqlite.Services;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.ViewModels;
using MvvmCross.Droid.Support.V4;

namespace BriteRen.Droid
{
    public class Setup : MvxAndroidSetup
    {
        public Setup(Android.Content.Context applicationContext) 
            : base(applicationContext)
        {
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            var presenter = new CustomPresenter(AndroidViewAssemblies);
            // Registered as a singleton so other code can resolve the same presenter instance that
            // MvvmCross uses.
            Mvx.RegisterSingleton<IMvxAndroidViewPresenter>(presenter);

            return presenter;
        }

        protected override IMvxApplication CreateApp()
        {
            return new App();
        }

        protected override global::MvvmCross.Platform.Platform.IMvxTrace CreateDebugTrace()
        {
            return new DebugTrace();
        }

        protected override void InitializeIoC()
        {
            base.InitializeIoC();

            // Order matters: the storage services registered inside InitializeDataContext are
            // built on the spot and need the repositories registered just before them.
            RegisterServiceSingletons();
            InitializeDataContext();
            RegisterTypes();
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // Adds a BackgroundDrawable target for any View, so layouts can bind a view's
            // background through BackgroundDrawableViewBinding.
            registry.RegisterFactory(new MvxCustomBindingFactory<Android.Views.View>("BackgroundDrawable",
                (view) => new BackgroundDrawableViewBinding(view)));

            base.FillTargetFactories(registry);
        }

        void InitializeDataContext()
        {
            // Database config & initialization
            var dataContext = new SqliteDataContext($"{StringResources.AppFolder}.db");
            // The database file is placed in the app's personal folder, under the name given by
            // SqliteDataContext.DatabaseName.
            var dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), SqliteDataContext.DatabaseName);

            // The context is initialized before the repositories are created on it in
            // RegisterStorageService.
            dataContext.Initialize(dbPath);
            Mvx.RegisterSingleton<ISqliteDataContext>(dataContext);

            RegisterStorageService(dataContext);
        }

        void RegisterServiceSingletons()
        {
            Mvx.ConstructAndRegisterSingleton<IUserInteractionService, UserInteractionService>();


            // Passes three folders, each ending in the app folder name: one in personal storage
            // and two in app-specific external storage, under the pictures and movies directories.
            Mvx.RegisterSingleton<IPlatformService>(new PlatformService(
                string.Format("{0}/{1}", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
                    StringResources.AppFolder),
                string.Format("{0}/{1}", ApplicationContext.GetExternalFilesDir(global::Android.OS.Environment.DirectoryPictures).Path, StringResources.AppFolder),
                string.Format("{0}/{1}", ApplicationContext.GetExternalFilesDir(global::Android.OS.Environment.DirectoryMovies).Path, StringResources.AppFolder))
            );
        }

        void RegisterStorageService(SqliteDataContext dataContext)
        {
            // Uses the Android keystore provider with the key alias TokenKey.
            var dataEncryptionService = new DataEncryptionService("AndroidKeyStore", "TokenKey");
            Mvx.RegisterSingleton(dataEncryptionService as IDataEncryptionService);

            // Register databases
            var secureData = new SqliteRepository<global::BriteRen.Common.Models.SecureData>(dataContext);
            Mvx.RegisterSingleton(secureData as IDatabaseRepository<global::BriteRen.Common.Models.SecureData>);

            var notificationHistory = new SqliteRepository<global::BriteRen.Common.Models.NotificationData>(dataContext);
            Mvx.RegisterSingleton(notificationHistory as IDatabaseRepository<global::BriteRen.Common.Models.NotificationData>);

            var activityHistory = new SqliteRepository<global::BriteRen.Common.Models.EventData>(dataContext);
            Mvx.RegisterSingleton(activityHistory as IDatabaseRepository<global::BriteRen.Common.Models.EventData>);
            
            var imagesHistory = new SqliteRepository<global::BriteRen.Common.Models.ImageData>(dataContext);
            Mvx.RegisterSingleton(imagesHistory as IDatabaseRepository<global::BriteRen.Common.Models.ImageData>);

            var locationHistory = new SqliteRepository<global::BriteRen.Common.Models.LocationData>(dataContext);
            Mvx.RegisterSingleton(locationHistory as IDatabaseRepository<global::BriteRen.Common.Models.LocationData>);

            // Register storage services
            Mvx.ConstructAndRegisterSingleton<ISecureDatabaseService, SecureDatabaseService>();
            // Built immediately, so its constructor dependencies must already be registered above.
            Mvx.ConstructAndRegisterSingleton<INotificationDataBaseService, NotificationDataBaseService>();

            Mvx.ConstructAndRegisterSingleton<ISecureStorageService, SecureStorageService>();
        }

        void RegisterTypes()
        {
            // RegisterType creates a new instance on each resolve, unlike the singletons above.
            Mvx.RegisterType<IMapService, MapService>();
            Mvx.RegisterType<IContactService, ContactService>();
            Mvx.RegisterType<ICalendarService, CalendarService>();
        }
    }
}
