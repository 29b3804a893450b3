/*
 * Drives the app through a TestHost with text commands such as "tab 2", property assignments like
 * "SearchQuery = ..." and command names with an item path, then waits for a view model to reach a
 * stated condition. The tests cover the main screen tabs, the home tray, global search, Explore,
 * filters, estate details, enquiries and recommendations. Each test starts its own host and signs
 * up a fresh user, so tests share only the server's data. ExploreAsync opens tab 2 and optionally
 * types a query; DetailsAsync builds on it by clicking the first matching item and waiting for its
 * details. ShootAsync bypasses the UI and records shoots through the resolved shoot service, and
 * two tests reach into view models directly, one by reflection and one by constructing the view
 * model.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Common;
using BriteRen.Common.ViewModels.Guns;
using Xunit;

namespace BriteRen.Tests
{
    // Jobs 7-15: main screen, home tray, search and Explore.
    public class ExploreTests
    {
        /// <summary>
        /// Keeps only items that carry a Location, so other kinds of Explore item add no entries.
        /// It sorts the titles so that assertions do not depend on the order in which the list was
        /// built.
        /// </summary>
        static string[] Names(ExploreViewModel explore) => explore.Items.Where(i => i.Location != null).Select(i => i.Location.Title).OrderBy(n => n).ToArray();

        /// <summary>
        /// Waits for the first non-empty list before typing, so the query is applied to a loaded
        /// screen. With a null query, the unfiltered list is returned as soon as it has items.
        /// </summary>
        static async Task<ExploreViewModel> ExploreAsync(TestHost h, string query = null)
        {
            await h.Run("tab 2");
            var explore = await h.WaitFor<ExploreViewModel>(e => e.ItemsCount > 0);
            if (query != null)
            {
                await h.Run($"SearchQuery = {query}");
                // Contains is case-sensitive, and Location?.Title yields null for items without a
                // location, which the == true comparison treats as no match.
                explore = await h.WaitFor<ExploreViewModel>(e => e.Items.Any(i => i.Location?.Title.Contains(query) == true));
            }
            return explore;
        }

        static async Task<LocationDetailsViewModel> DetailsAsync(TestHost h, string query)
        {
            var explore = await ExploreAsync(h, query);
            // The index is taken over the whole Items list, not only location items, because the
            // command below addresses Items by that position. The wait above guarantees that a
            // match exists.
            var index = explore.Items.ToList().FindIndex(i => i.Location?.Title.Contains(query) == true);
            await h.Run($"ItemClickCommand Items[{index}]");
            // The name is matched with Contains because the query is only part of the full name,
            // for example "Cotswold" for "Cotswold Ridge Estate".
            return await h.WaitFor<LocationDetailsViewModel>(d => d.LocationName.Contains(query));
        }

        /// <summary>
        /// Creates the shoot for whichever user the authentication service holds at the moment of
        /// the call, so it must run after a sign-up. The bool result is the service's success flag,
        /// which every caller asserts.
        /// </summary>
        static Task<bool> ShootAsync(string locationId, DateTime date) =>
            TestHost.Resolve<IShootService>().SendShootEventAsync(new ArrangeEvent(locationId, TestHost.Resolve<IAuthenticationService>().UserDetails.UserId,
                new BagRequest(100), new List<string>(), date));

        // Job 7: the four tabs; a new user's home tray offers to arrange a shoot.
        [Fact]
        public async Task MainScreenTabsAndHomeTray()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            var main = await h.WaitFor<MainScreenViewModel>();
            // Tab 1 comes last, so the loop also checks returning to the first tab after the other
            // three have been shown.
            foreach (var (tab, type) in new[] { (2, typeof(ExploreViewModel)), (3, typeof(GunsViewModel)), (4, typeof(MoreViewModel)), (1, typeof(ShootsViewModel)) })
            {
                await h.Run($"tab {tab}");
                Assert.IsType(type, h.Host.Presenter.CurrentTab);
            }

            // A new user has no shoots, so the tray's printed state must show the EnterShoot
            // title, and the button below opens shoot arrangement rather than an existing shoot.
            Assert.Contains($"ShootTitleStatus = \"{StringResources.EnterShoot}\"", await h.Run("tray"));
            await h.Run("RecentShootButtonCommand");
            await h.WaitFor<ArrangeShootViewModel>();
        }

        // Job 7 rule: the tray, opened after shoots were made, shows the next shoot before the latest one and never a cancelled one.
        [Fact]
        public async Task HomeTrayPicksNextShootOverLatestAndCancelled()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            // Creates three shoots: a week ago, tomorrow and in three days. Tomorrow's is then
            // cancelled, so the tray must pass over both the past one and the cancelled one and
            // pick the one in three days.
            Assert.True(await ShootAsync("loc-hartley", DateTime.Today.AddDays(-7)));
            Assert.True(await ShootAsync("loc-ashcombe", DateTime.Today.AddDays(1)));
            Assert.True(await ShootAsync("loc-hartley", DateTime.Today.AddDays(3)));
            var shoots = TestHost.Resolve<IShootService>();
            // Single finds tomorrow's shoot by its date alone, which works because the three dates
            // differ.
            var tomorrow = (await shoots.GetShootEventsAsync()).Single(s => s.Date.Date == DateTime.Today.AddDays(1));
            Assert.True(await shoots.CancelEventAsync(tomorrow.Id));

            await h.Run("tray");
            // SortedShoot is filled only once the tray's shoots load, so this wait holds the
            // assertions back until then.
            var main = await h.WaitFor<MainScreenViewModel>(m => m.HomeDrawer.SortedShoot != null);
            Assert.Equal(DateTime.Today.AddDays(3), main.HomeDrawer.SortedShoot.Date.Date);
            Assert.Equal(StringResources.NextShoot, main.HomeDrawer.ShootTitleStatus);
            await h.Run("RecentShootButtonCommand");
            // With a future shoot picked, the same button that opened arrangement for a new user
            // opens that upcoming shoot.
            await h.WaitFor<UpcomingShootViewModel>();
        }

        // Job 8: global search finds guns by name and estates; an estate opens its details.
        [Fact]
        public async Task SearchFindsGunsAndEstates()
        {
            // "Zz" plus ten hex characters of a new GUID gives a surname that no other user has,
            // so the search below can expect exactly one result.
            var surname = "Zz" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // The other host only signs up a second user on the server and is disposed before the
            // main host starts.
            using (var other = await TestHost.StartAsync())
            {
                await other.SignUpAsync(lastName: surname);
            }

            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await h.Run("ShowSearchCommand");
            await h.WaitFor<SearchViewModel>();
            await h.Run($"SearchQuery = {surname}");
            var search = await h.WaitFor<SearchViewModel>(s => s.ItemsCount == 1);
            Assert.Equal(surname, Assert.IsType<GunSearchItemViewModel>(search.Items[0]).Gun.LastName);

            await h.Run("SearchQuery = Hartley");
            await h.WaitFor<SearchViewModel>(s => s.Items.OfType<LocationSearchItemViewModel>().Any());
            await h.Run("ItemClickCommand Items[0]");
            await h.WaitFor<LocationDetailsViewModel>(d => d.LocationName == "Hartley Wold Shoot");
        }

        // Job 9: Explore lists the live estates in reach (featured among them) and narrows by text.
        [Fact]
        public async Task ExploreListsEstatesAndSearches()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            var explore = await ExploreAsync(h);
            // Names sorts the titles, so the expected array is in alphabetical order rather than
            // in display order.
            Assert.Equal(new[] { "Ashcombe Valley Estate", "Cotswold Ridge Estate", "Fenmarsh Duck Flight", "Hartley Wold Shoot" }, Names(explore));
            Assert.Contains(explore.Items, i => i is FeaturedExploreItemViewModel);

            await h.Run("SearchQuery = Ashcombe");
            await h.WaitFor<ExploreViewModel>(e => Names(e).SequenceEqual(new[] { "Ashcombe Valley Estate" }));
        }

        // Job 10: filter by quarry picked on the selection screen.
        [Fact]
        public async Task FilterByQuarry()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await ExploreAsync(h);
            await h.Run("FilterLocationsCommand");
            await h.WaitFor<FilterViewModel>();
            await h.Run("SelectQuarryCommand");
            var selection = await h.WaitFor<SelectionViewModel>();
            // The quarry is looked up by its caption, so the test does not depend on where Pigeon
            // sits in the selection list.
            var pigeon = selection.Items.ToList().FindIndex(i => i.Caption == "Pigeon");
            await h.Run($"ItemSelectCommand Items[{pigeon}]");
            // Closing the selection screen returns to the filter screen, whose SelectedQuarry must
            // then reflect the pick.
            await h.Run("CloseCommand");
            await h.WaitFor<FilterViewModel>(f => f.SelectedQuarry == "Pigeon");
            await h.Run("ApplyFiltersCommand");

            // Waiting for Filtering and for Loading to be false means the names compared below
            // come from a finished filtered load.
            var explore = await h.WaitFor<ExploreViewModel>(e => e.Filtering && !e.Loading);
            Assert.Equal(StringResources.Filtering, explore.FilterButtonText);
            Assert.Equal(new[] { "Cotswold Ridge Estate", "Fenmarsh Duck Flight" }, Names(explore));
        }

        // Job 11: estate details with its gallery; an advert's enquire button opens its link.
        [Fact]
        public async Task EstateDetailsGalleryAndAdvertLink()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            var details = await DetailsAsync(h, "Cotswold");
            Assert.Equal(2, details.LocationImages.Count);
            Assert.Equal("60 - 150", details.LocationBagRange);
            // Opening the gallery from the second image must set SelectedIndex to 1, while the
            // gallery still holds both images.
            await h.Run("GoToGalleryCommand LocationImages[1]");
            var gallery = await h.WaitFor<GalleryViewModel>();
            Assert.Equal(1, gallery.SelectedIndex);
            Assert.Equal(2, gallery.ItemsCount);

            // The two steps back leave the gallery and then the details screen, returning to
            // Explore before the next search.
            await h.Run("back");
            await h.Run("back");
            var explore = await ExploreAsync(h, "Hartley");
            // The advert item is found by its type rather than by its title.
            await h.Run($"ItemClickCommand Items[{explore.Items.ToList().FindIndex(i => i is AdvertExploreItemViewModel)}]");
            await h.WaitFor<LocationDetailsViewModel>(d => d.IsAdvert);
            // On an advert, the enquire command prints a "[browser]" line with the link the host
            // was asked to open.
            Assert.Contains("[browser] http://localhost:5080/", await h.Run("GoToEnquireCommand"));
        }

        // Job 12: an enquiry with the account e-mail and a phone number is sent.
        [Fact]
        public async Task SendEnquiry()
        {
            using var h = await TestHost.StartAsync();
            // SignUpAsync returns the e-mail it used, which the enquiry screen must prefill.
            var email = await h.SignUpAsync();
            await DetailsAsync(h, "Fenmarsh");
            await h.Run("GoToEnquireCommand");
            var enquiry = await h.WaitFor<EnquiryViewModel>();
            Assert.Equal(email, enquiry.Email);
            // Sending stays disabled until a phone number is given.
            Assert.False(enquiry.SendBtnEnabled);
            await h.Run("PhoneNumber = 7123456789");
            await h.Run("SendEnquiryCommand");

            var final = await h.WaitFor<EnquiryFinalViewModel>();
            Assert.True(final.IsSend);
            await h.Run("ConfirmButtonCommand");
            await h.WaitFor<MainScreenViewModel>();
        }

        // Job 13: a gun who shot at an estate is listed there and can be chatted with.
        [Fact]
        public async Task GunsWhoShotHereOpenChat()
        {
            string shooter;
            // The first host signs up the shooting gun and reads its id while it is still the
            // signed-in user. It then records a shoot one minute in the past at the estate before
            // being disposed.
            using (var a = await TestHost.StartAsync())
            {
                await a.SignUpAsync(firstName: "Shooter");
                shooter = TestHost.Resolve<IAuthenticationService>().UserDetails.UserId;
                Assert.True(await ShootAsync("loc-ashcombe", DateTime.Now.AddMinutes(-1)));
            }

            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            var details = await DetailsAsync(h, "Ashcombe");
            // Items are cast to GunsInviteGunItemViewModel to read each gun's id; the cast throws
            // if an item has another type.
            Assert.Contains(details.GunsWhoShotHere, g => ((GunsInviteGunItemViewModel)g).Gun.Id == shooter);
            await h.Run("OpenGunsWhoShotHereCommand");
            var list = await h.WaitFor<InCommonListViewModel>();
            // The click command is built once and reused on the second visit, which relies on the
            // shooter keeping the same position in the list.
            var open = $"ItemClickCommand Items[{list.Items.ToList().FindIndex(g => ((GunsInviteGunItemViewModel)g).Gun.Id == shooter)}]";
            await h.Run(open);
            await h.WaitFor<ChatViewModel>();

            // A second visit opens the same chat, with what was said in it.
            await h.Run("Message = Out on Saturday?");
            await h.Run("SendMessageCommand");
            await h.Run("back");
            await DetailsAsync(h, "Ashcombe");
            await h.Run("OpenGunsWhoShotHereCommand");
            await h.WaitFor<InCommonListViewModel>();
            await h.Run(open);
            // Items may be null while the chat loads, hence the null-conditional operator and the
            // == true comparison.
            await h.WaitFor<ChatViewModel>(vm => vm.Items?.OfType<ChatMessageItemViewModel>().Any(m => m.Message == "Out on Saturday?") == true);
        }

        // Job 14: the estate where I last shot opens that shoot.
        [Fact]
        public async Task LastShootAtEstateOpensIt()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            // A shoot one minute in the past counts as having shot at the estate, which
            // HasShotAtLocation must report once the details load.
            Assert.True(await ShootAsync("loc-hartley", DateTime.Now.AddMinutes(-1)));
            await DetailsAsync(h, "Hartley");
            await h.WaitFor<LocationDetailsViewModel>(d => d.HasShotAtLocation);
            await h.Run("OpenLastTimeShotAtCommand");
            await h.WaitFor<UpcomingShootViewModel>();
        }

        // Job 15: recommend an estate to a contact.
        [Fact]
        public async Task RecommendEstateToContact()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await DetailsAsync(h, "Fenmarsh");
            await h.PickContactsAsync("RecommendCommand", "ann.smith@example.com");
            await h.Run("SelectGunsCommand");
            await h.WaitFor<InvitationMessageViewModel>();
            await h.Run("ConfirmMessageCommand");
            await h.WaitFor<ConfirmationScreenViewModel>();
        }

        // Job 11 rule: with more than eight guns who shot at an estate, the badge tells how many more there are once they load.
        [Fact]
        public async Task GunBadgeShowsGunsBeyondEight()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            var details = await DetailsAsync(h, "Cotswold");
            // A concurrent queue collects the PropertyChanged names, because the events may be
            // raised on threads other than the test's.
            var raised = new ConcurrentQueue<string>();
            details.PropertyChanged += (sender, e) => raised.Enqueue(e.PropertyName);
            // Nine more guns shoot at the estate. With the list showing eight, as the wait below
            // expects, there are guns beyond those shown for the badge to count.
            for (var i = 0; i < 9; i++)
            {
                Assert.True(await TestHost.Resolve<IAuthenticationService>().RegisterAsync(new NewUser("Gun", $"No{i}", TestHost.NewEmail(), TestHost.Password, null, null)));
                Assert.True(await ShootAsync("loc-cotswold", DateTime.Now.AddMinutes(-1)));
            }

            // Going to the gallery and back is the step after which the test expects the details
            // screen to show the new guns.
            await h.Run("GoToGalleryCommand LocationImages[0]");
            await h.Run("back");

            // Once eight guns are listed, the badge must be visible and both of its properties
            // must have raised change notifications.
            await h.WaitFor<LocationDetailsViewModel>(d => d.GunsWhoShotHere?.Count == 8);
            Assert.True(details.ShowGunBadge);
            Assert.Contains(nameof(details.ShowGunBadge), raised);
            Assert.Contains(nameof(details.GunBadgeText), raised);
        }

        // Job 9 rule: text typed while a paged load still runs drops that load, so the list for the new text is whole.
        [Fact]
        public async Task TypingDuringPagedLoadKeepsNewListWhole()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            var explore = await ExploreAsync(h);
            // One item per page makes any load span several pages, which gives a window in which a
            // paged load is still running.
            explore.ItemsPerPage = 1;
            // _offset is private, so reflection is used to read how far the running load has got.
            var offset = typeof(ExploreViewModel).GetField("_offset", BindingFlags.NonPublic | BindingFlags.Instance);
            // The query is set on the UI thread directly rather than through Run, so the test can
            // act while that load is still in progress.
            await h.Host.Ui.Invoke(() => explore.SearchQuery = "e");
            // Polls until at least one page of the "e" load has been taken in, then types the new
            // text while that load runs.
            while ((int)offset.GetValue(explore) < 1)
            {
                await Task.Delay(1);
            }

            await h.Run("SearchQuery = Estate");

            // Only the two titles containing "Estate" may remain; any item left over from the "e"
            // load would add a name.
            Assert.Equal(new[] { "Ashcombe Valley Estate", "Cotswold Ridge Estate" }, Names(explore));
        }

        // Job 7 rule: the tray's counts, bound as soon as the tray is built, read 0 while its shoots still load.
        [Fact]
        public async Task HomeTrayCountsBeforeItsShootsLoad()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            // The tray is built by hand from resolved services, so its counts can be read before
            // anything has loaded its shoots.
            var tray = new BriteRen.Common.ViewModels.MainView.HomeDrawerViewModel(TestHost.Resolve<MvvmCross.Core.Navigation.IMvxNavigationService>(),
                TestHost.Resolve<BriteRen.Common.Services.IUserInteractionService>(), TestHost.Resolve<IPushNotificationService>(),
                TestHost.Resolve<BriteRen.Common.Services.IPlatformService>(), TestHost.Resolve<IAnalyticsService>(), TestHost.Resolve<IShootService>(),
                TestHost.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>(), TestHost.Resolve<INotificationService>());
            // Both counts are formatted with 0, so the tray must expose formatted text from the
            // moment it is built.
            Assert.Equal((string.Format(StringResources.TotalCompleted, 0), string.Format(StringResources.TotalUpcomingOrProgress, 0)),
                (tray.CompletedShoots, tray.UpcomingShoots));
        }
    }
}
