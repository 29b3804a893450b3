// Jobs 16-29 (shoots), one test a job, through the example host's screens; the helpers serve ShootRulesTests too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Common;
using BriteRen.Common.ViewModels.Guns;
using Newtonsoft.Json;
using Xunit;

namespace BriteRen.Tests
{
    public partial class ShootJobsTests
    {
        /// <summary>
        /// The estate every arranged shoot here uses; shoot locations and the calendar line are
        /// compared against it.
        /// </summary>
        private const string Estate = "Ashcombe Valley Estate";
        /// <summary>
        /// The invitation message ArrangeAsync writes whenever guests are invited; the guest's
        /// alert must carry it.
        /// </summary>
        private const string Message = "Bring the dogs";

        // Job 16: the Shoots tab lists upcoming shoots and game cards under their sections; a swipe hides one.
        [Fact]
        public async Task ShootsTabListsShootsAndSwipeHidesOne()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            // One shoot a week ahead and one a week back, so each list section gets exactly one
            // entry.
            await ArrangeAsync(h, DateTime.Today.AddDays(7));
            await ArrangeAsync(h, DateTime.Today.AddDays(-7));

            // Waits until both shoots are listed.
            var list = await h.WaitFor<ShootsViewModel>(vm => Shoots(vm).Count == 2);
            // Headers are kept as their captions and shoot rows become "future" or "past", so one
            // comparison checks the section order and which shoot sits under which header.
            Assert.Equal(new[] { StringResources.UpcomingShootTitle, "future", StringResources.GameCardTitle, "past" },
                list.Items.Select(i => i is ShootEventItemViewModel s ? (s.Shoot.Date > DateTime.Today ? "future" : "past") : i.Caption));
            // The signed-in user arranged both shoots, so each row shows the host status.
            Assert.All(Shoots(list), s => Assert.Equal(ShootInvitationStatus.Host, s.ShootInvitationStatus));

            // Items[3] is the past shoot: headers count as items, so the order is header, shoot,
            // header, shoot.
            await h.Run("ItemDeletedCommand Items[3]");
            Assert.Equal(new[] { "future" }, Shoots(list).Select(s => s.Shoot.Date > DateTime.Today ? "future" : "past"));
            // The swipe deletes through the service as well, which now returns a single shoot.
            Assert.Single(await TestHost.Resolve<IShootService>().GetShootEventsAsync());
        }

        // Job 17: an estate shoot, its date picked on next month's calendar and a bag size set, is sent and confirmed.
        [Fact]
        public async Task ArrangeEstateShoot()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            // The home tray button opens Arrange for a user who has no shoots yet.
            await h.Run("HomeDrawer.RecentShootButtonCommand");
            await PickEstateAsync(h);
            // With no date picked, the send command must refuse to run; Run reports this in its
            // output.
            Assert.Contains("[EnterNewShootCommand cannot execute now]", await h.Run("EnterNewShootCommand"));
            await h.Run("SelectDateCommand");
            // Waits for the calendar grid to be filled before moving on a month.
            await h.WaitFor<CalendarViewModel>(vm => vm.Items?.Count > 0);
            await h.Run("BottomCalendarButtonCommand");
            // Day 15 of the grid is used to read the shown month, so the wait ends only once the
            // grid holds next month's days.
            var calendar = await h.WaitFor<CalendarViewModel>(vm => vm.Items[15].ItemDate.Month == DateTime.Today.AddMonths(1).Month);
            // The last selectable day of that month is picked.
            var day = calendar.Items.Last(d => d.IsDaySelectable);
            await h.Run($"ItemSelectCommand Items[{calendar.Items.IndexOf(day)}]");
            await h.Run("SelectDateCommand");
            // The same SelectDateCommand that opened the calendar confirms the pick; Arrange must
            // then hold that exact day.
            await h.WaitFor<ArrangeShootViewModel>(vm => vm.SelectedDate == day.ItemDate);
            await h.Run("BagSize = 120");
            await h.Run("EnterNewShootCommand");
            await h.WaitFor<ConfirmationScreenViewModel>(vm => vm.ConfirmationScreenType == ConfirmationScreenType.Shoot);

            var shoot = (await TestHost.Resolve<IShootService>().GetShootEventsAsync()).Single();
            // One tuple checks place, day and requested bag of the stored shoot together.
            Assert.Equal((Estate, day.ItemDate, 120), (shoot.Location.Title, shoot.Date, shoot.Bag.RequestedBag));
        }

        // Job 17, private: a place name and quarry are needed; a postcode that is not one stops the send.
        [Fact]
        public async Task ArrangePrivateShoot()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await h.Run("HomeDrawer.RecentShootButtonCommand");
            // The form only checks that fields are filled, so an invalid postcode still leaves the
            // button enabled.
            await PickPrivateAsync(h, "Home farm", "NOT A CODE", DateTime.Today.AddDays(3));
            Assert.True((await h.WaitFor<ArrangeShootViewModel>()).ArrangeShootBtnEnabled);

            // The postcode is checked only when sending: an alert shows, the badge is raised and
            // no shoot is created.
            Assert.Contains($"[alert] {MessageResources.PostcodeInvalidTitle}", await h.Run("EnterNewShootCommand"));
            Assert.True((await h.WaitFor<ArrangeShootViewModel>()).ShowPostcodeInvalidBadge);
            Assert.Empty(await TestHost.Resolve<IShootService>().GetShootEventsAsync());

            await h.Run("PrivatePostcode = SW1A 1AA");
            await h.Run("EnterNewShootCommand");
            await h.WaitFor<ConfirmationScreenViewModel>();
            var shoot = (await TestHost.Resolve<IShootService>().GetShootEventsAsync()).Single();
            // The place name is kept as PrivateEventLocation and the postcode on the location; the
            // birds keep the order they were picked in.
            Assert.Equal(("Home farm", "SW1A 1AA", "Pheasant, Duck"), (shoot.PrivateEventLocation, shoot.Location.Postcode, shoot.BirdsNames));
        }

        // Job 18: guns picked from the address book are invited with the host's message.
        [Fact]
        public async Task InviteGunsWithMessage()
        {
            // The host runs in its own session and leaves before the guest signs up with the
            // invited e-mail, so the invitation must already be waiting for that address.
            var host = await HostArrangesAsync(DateTime.Today.AddDays(10));
            using var b = await TestHost.StartAsync();
            await b.SignUpAsync(host.Guest);

            // The invitation arrives as an alert in the home drawer, carrying the host's message.
            var main = await b.WaitFor<MainScreenViewModel>(vm => vm.HomeDrawer.Alerts?.Any() == true);
            Assert.Equal(Message, main.HomeDrawer.Alerts.Single().CustomMessage);
            var list = await b.WaitFor<ShootsViewModel>(vm => Shoots(vm).Any());
            Assert.Equal(ShootInvitationStatus.Invited, Shoots(list).Single().ShootInvitationStatus);
        }

        // Job 19: a private shoot opens from the list with its details and directions to its postcode.
        [Fact]
        public async Task OpenShootWithDirections()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            // A real postcode, so the shoot has a position that the directions line can print.
            await ArrangePrivateAsync(h, "SW1A 1AA");

            var shoot = await OpenShootAsync(h);
            // The bag reads 200, which is what a shoot sent without setting a bag size shows.
            Assert.Equal(("Home farm", "200", "Pheasant, Duck"), (shoot.LocationName, shoot.BagSize, shoot.BirdNameList));
            Assert.True(shoot.IsHost && shoot.IsPrivateShoot && !shoot.IsGameCardView);
            // Run's output records the map request, with the place name and the coordinates to six
            // decimals.
            Assert.Contains("[map] Home farm at 51.501009, -0.141588", await h.Run("DirectionsCommand"));
            await h.Run("CloseCommand");
            // Closing must leave the shoot screen.
            Assert.IsNotType<UpcomingShootViewModel>(h.Host.Presenter.CurrentViewModel);
        }

        // Job 20: a guest declines (the screen closes), undoes it, then accepts.
        [Fact]
        public async Task GuestDeclinesUndoesAndAccepts()
        {
            var guest = (await HostArrangesAsync(DateTime.Today.AddDays(10))).Guest;
            using var b = await TestHost.StartAsync();
            await b.SignUpAsync(guest);
            var shoot = await OpenShootAsync(b);
            Assert.True(shoot.IsInvited);

            // Answer queues the reply to the next prompt; here it confirms the decline.
            b.Answer("y");
            await b.Run("DeclineInviteCommand");
            // Declining closes the shoot screen and returns to the list, whose row shows the new
            // status.
            var list = await b.WaitFor<ShootsViewModel>(vm => Shoots(vm).FirstOrDefault()?.ShootInvitationStatus == ShootInvitationStatus.Declined);
            // The stored shoot is checked through the guest's own entry, found by e-mail.
            Assert.Equal(ShootInvitationStatus.Declined, MyStatus(await ShootOnServer(Shoots(list)[0].Shoot.Id), guest));

            shoot = await OpenShootAsync(b);
            // Reopening a declined shoot offers the undo banner.
            Assert.True(shoot.ShowUndoBanner);
            await b.Run("UndoInvitationStatusCommand");
            // Undo puts the guest back to invited before the accept.
            Assert.True(shoot.IsInvited);
            b.Answer("y");
            await b.Run("AcceptInviteCommand");
            Assert.True(!shoot.IsInvited && shoot.ShowLeaveShoot);
            Assert.Equal(ShootInvitationStatus.Accepted, MyStatus(await ShootOnServer(shoot.ShootItem.Shoot.Id), guest));
        }

        // Job 21: the host cancels the shoot; the guest then sees it cancelled.
        [Fact]
        public async Task HostCancelsShoot()
        {
            var guest = TestHost.NewEmail();
            // The host's session is disposed at the end of this block, before the guest's session
            // starts.
            using (var a = await TestHost.StartAsync())
            {
                await a.SignUpAsync();
                await ArrangeAsync(a, DateTime.Today.AddDays(10), guest);
                await OpenShootAsync(a);
                a.Answer("y");
                await a.Run("CancelOrLeaveEventCommand");
                // After the cancel, the host's row shows the cancelled overlay.
                var list = await a.WaitFor<ShootsViewModel>(vm => Shoots(vm).FirstOrDefault()?.ShowCancelledOverView == true);
                Assert.Equal(ShootInvitationStatus.Cancelled, Shoots(list)[0].ShootInvitationStatus);
            }
            using var b = await TestHost.StartAsync();
            await b.SignUpAsync(guest);
            // The guest sees the same overlay right after signing up.
            await b.WaitFor<ShootsViewModel>(vm => Shoots(vm).FirstOrDefault()?.ShowCancelledOverView == true);
        }

        // Job 22: the host removes one gun and invites another (a third, picked and removed again, is never sent); leaving the list sends both changes.
        [Fact]
        public async Task HostManagesGuns()
        {
            var (first, second, third) = (TestHost.NewEmail(), TestHost.NewEmail(), TestHost.NewEmail());
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await ArrangeAsync(h, DateTime.Today.AddDays(10), first);
            var shoot = await OpenShootAsync(h);
            await h.Run("ViewGunsCommand");
            // The list holds one entry with one guest invited.
            var guns = await h.WaitFor<ShootListOfGunsViewModel>(vm => vm.ListOfGuns?.Count == 1);
            Assert.True(guns.IsHost && guns.ShowInviteGunsButton);

            // Menu option 2 is the answer to the next options menu; Run's output shows it as the
            // unfriend option.
            h.Answer("2");
            Assert.Contains($"[2] {StringResources.UnfriendThisGun}", await h.Run("ListOfGuns[0].CellOptionsTappedCommand"));
            // Two address-book contacts are picked on the invite screen opened by
            // InviteGunCommand.
            await h.PickContactsAsync("InviteGunCommand", second, third);
            await h.Run("SelectGunsCommand");
            // The first gun is gone and the two picks are added, giving two rows.
            guns = await h.WaitFor<ShootListOfGunsViewModel>(vm => vm.ListOfGuns.Count == 2);
            h.Answer("2");
            // The third is found by e-mail because its row position is not fixed, then removed the
            // same way.
            await h.Run($"ListOfGuns[{IndexOf(guns.ListOfGuns, g => g.Gun.Email == third)}].CellOptionsTappedCommand");
            await h.WaitFor<ShootListOfGunsViewModel>(vm => vm.ListOfGuns.Count == 1);
            // Leaving the list sends the changes. The stored shoot must hold only the second among
            // non-organisers, so the first's removal was sent and the third was never invited.
            await h.Run("GoBackCommand");
            await h.WaitFor<UpcomingShootViewModel>(vm => vm.InvitedGuns.Any(g => g.Gun.Email == second));

            var onServer = await ShootOnServer(shoot.ShootItem.Shoot.Id);
            Assert.Equal(new[] { second }, onServer.Guns.Where(g => !g.Organiser).Select(g => g.Email));
        }

        // Job 23: the host changes the requested bag size.
        [Fact]
        public async Task HostChangesBagSize()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await ArrangeAsync(h, DateTime.Today.AddDays(10));
            var shoot = await OpenShootAsync(h);
            await h.Run("ModifyBagSizeCommand");
            // The editor opens with the current bag of 200.
            await h.WaitFor<EditBagSizeViewModel>(vm => vm.BagSize == 200);
            await h.Run("BagSize = 350");
            await h.Run("SaveBagSizeCommand");

            // The shoot screen shows the bag size as text.
            await h.WaitFor<UpcomingShootViewModel>(vm => vm.BagSize == "350");
            Assert.Equal(350, (await ShootOnServer(shoot.ShootItem.Shoot.Id)).Bag.RequestedBag);
        }

        // Job 24: the bag of a past shoot is recorded on its game card; a count that is not a number is left out.
        [Fact]
        public async Task RecordBagOnGameCard()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            // Two days back, so the shoot opens as a game card with its instructions.
            await ArrangeAsync(h, DateTime.Today.AddDays(-2));
            var shoot = await OpenShootAsync(h);
            Assert.True(shoot.IsGameCardView && shoot.IsInstructionsShown);
            await h.Run("EditBagCommand");
            // The estate's quarry gives three rows, in the order below.
            var bag = await h.WaitFor<EditBagViewModel>(vm => vm.ListOfQuarry.Count == 3);
            Assert.Equal(new[] { "Pheasant", "Partridge", "Woodcock" }, bag.ListOfQuarry.Select(q => q.Caption));
            await h.Run("ListOfQuarry[0].QuarryCount = 12");
            // A count that is not a number.
            await h.Run("ListOfQuarry[1].QuarryCount = x");
            await h.Run("ListOfQuarry[2].QuarryCount = 3");
            await h.Run("SaveBagCommand");

            // 12 + 3 = 15; the row holding x adds nothing.
            shoot = await h.WaitFor<UpcomingShootViewModel>(vm => vm.ActualBagSize == "15");
            // Only the two counted rows remain, with Woodcock ahead of Pheasant, and the
            // instructions are hidden once a bag is recorded.
            Assert.Equal(new[] { "Woodcock 3", "Pheasant 12" }, shoot.ListOfQuarry.Select(q => $"{q.Caption} {q.QuarryCount}"));
            Assert.False(shoot.IsInstructionsShown);
            Assert.Equal(15, (await ShootOnServer(shoot.ShootItem.Shoot.Id)).Bag.ActualBag.ActualCount);
        }

        // Job 25: the host of a private shoot picks its quarry again.
        [Fact]
        public async Task PickQuarryForPrivateShoot()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            // No postcode: PickPrivateAsync passes the text "null".
            await ArrangePrivateAsync(h, null);
            var shoot = await OpenShootAsync(h);
            Assert.True(shoot.ShowPrivateBirdList);

            await h.Run("SelectQuarryCommand");
            // Seven quarry kinds are offered, and the two picked when arranging are still
            // selected.
            var quarry = await h.WaitFor<SelectionViewModel>(vm => vm.Items?.Count == 7);
            Assert.Equal(new[] { "Pheasant", "Duck" }, quarry.Items.Where(i => i.Selected).Select(i => i.Caption));
            // Selecting Duck again unselects it, and Grouse is added.
            await h.Run($"ItemSelectCommand Items[{IndexOf(quarry.Items, i => i.Caption == "Duck")}]");
            await h.Run($"ItemSelectCommand Items[{IndexOf(quarry.Items, i => i.Caption == "Grouse")}]");
            // A forced collection and finalizer pass before leaving the picker; the selection must
            // still reach the shoot screen afterwards.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            await h.Run("GoBackCommand");

            // Grouse comes after Pheasant although it was picked last.
            await h.WaitFor<UpcomingShootViewModel>(vm => vm.BirdNameList == "Pheasant, Grouse");
            Assert.Equal("Pheasant, Grouse", (await ShootOnServer(shoot.ShootItem.Shoot.Id)).BirdsNames);
        }

        // Job 26: a shoot is added to the phone's calendar.
        [Fact]
        public async Task AddShootToCalendar()
        {
            var date = DateTime.Today.AddDays(12);
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await ArrangeAsync(h, date);
            await OpenShootAsync(h);
            await h.Run("AddToCalendarCommand");

            // Calendar entries are written as tab-separated lines to calendar.txt in the session's
            // folder; only the first two fields are compared.
            var calendar = File.ReadAllLines(Path.Combine(h.Folder, "calendar.txt"));
            // The time is midnight because the date came from DateTime.Today.
            Assert.Equal($"{date:yyyy-MM-dd} 00:00\t{Estate}", string.Join("\t", calendar.Single().Split('\t').Take(2)));
        }

        // Job 27: a guest's note is read by the host, who adds his own; it is still shown when the notes open again.
        [Fact]
        public async Task ReadAndWriteNotes()
        {
            // The guest writes a note in his own session; the host's session is then started again
            // from its saved folder and opens the shoot without signing up.
            var host = await HostArrangesAsync(DateTime.Today.AddDays(10));
            using (var b = await TestHost.StartAsync())
            {
                // With firstName Guest, the note list shows the writer as "Guest Gun".
                await b.SignUpAsync(host.Guest, firstName: "Guest");
                await OpenShootAsync(b);
                await WriteNoteAsync(b, "Pegs 3 and 4");
            }

            using var a = await TestHost.StartAsync(host.Folder);
            var shoot = await OpenShootAsync(a);
            var notes = await WriteNoteAsync(a, "Lunch at one");
            // The list shows only the guest's note; the host's own note shows through HasUserNote.
            Assert.Equal(new[] { "Guest Gun: Pegs 3 and 4" }, notes.Items.Select(n => $"{n.GunName}: {n.NoteMessage}"));
            await a.Run("GoBackCommand");
            await a.WaitFor<UpcomingShootViewModel>();
            await a.Run("OpenNotesCommand");
            Assert.True((await a.WaitFor<EventNoteViewModel>()).HasUserNote);
            // A push link to the same shoot opens it over the notes; back must return to the notes
            // with the host's note still there.
            await a.Run($"push briteren://shoot/{shoot.ShootItem.Shoot.Id}");
            await a.WaitFor<UpcomingShootViewModel>();
            await a.Run("back");
            Assert.True((await a.WaitFor<EventNoteViewModel>()).HasUserNote);
            Assert.Equal(new[] { "Lunch at one", "Pegs 3 and 4" },
                (await ShootOnServer(shoot.ShootItem.Shoot.Id)).Notes.Select(n => n.Message).OrderBy(m => m));
        }

        // Job 28: the host uploads two photos; a guest hides one from his gallery and shows it again; the host deletes one.
        [Fact]
        public async Task GalleryUploadHideUnhideDelete()
        {
            // All host steps run inside afterArranging, while the host session is still open.
            var host = await HostArrangesAsync(DateTime.Today.AddDays(10), async a =>
            {
                await OpenShootAsync(a);
                await a.Run("OpenGalleryCommand");
                var gallery = await a.WaitFor<ShootEventGalleryViewModel>(vm => !vm.IsLoadingData && vm.CollectionOfImages != null);
                await a.Run("AddImageFromGalleryCommand");
                // The picked file is emptied before the upload, and the upload must not print an
                // error.
                File.WriteAllBytes(gallery.EventDropdownMenuVM.ImagePath, new byte[0]); // an empty picture, which the image host refuses
                Assert.DoesNotContain("[error]", await a.Run("EventDropdownMenuVM.UploadCommand"));
                await UploadPhotoAsync(a);
                await UploadPhotoAsync(a);
                // The large and small image collections share no URL.
                Assert.Empty(gallery.LargeImageCollection.Select(i => i.Url).Intersect(gallery.CollectionOfImages.Select(i => i.Url)));
                // Offline, reopening the gallery must still list both uploads, and the two
                // collections must still share no URL.
                await a.SetOnlineAsync(false);
                await a.WaitFor<UpcomingShootViewModel>(vm => !vm.IsConnectedToInternet);
                await a.Run("OpenGalleryCommand");
                var offline = await a.WaitFor<ShootEventGalleryViewModel>(vm => !vm.IsLoadingData && vm.CollectionOfImages?.Count == 2);
                Assert.Empty(offline.LargeImageCollection.Select(i => i.Url).Intersect(offline.CollectionOfImages.Select(i => i.Url)));
            });

            using (var b = await TestHost.StartAsync())
            {
                await b.SignUpAsync(host.Guest);
                await OpenShootAsync(b);
                await b.Run("OpenGalleryCommand");
                // The id is kept so the image can be found again once hidden images are shown.
                var hidden = (await b.WaitFor<ShootEventGalleryViewModel>(vm => vm.CollectionOfImages?.Count == 2)).CollectionOfImages[0].Id;
                // The guest's menu offers only Hide for this image.
                await PreviewOptionAsync(b, 0, ImageOptions.HideImage);
                var gallery = await b.WaitFor<ShootEventGalleryViewModel>(vm => !vm.IsLoadingData && vm.CollectionOfImages.Count == 1);
                // Showing hidden images brings the count back to two.
                await b.Run("ShowHideHiddenImagesCommand");
                Assert.Equal(2, gallery.CollectionOfImages.Count);
                Assert.Empty(gallery.LargeImageCollection.Select(i => i.Url).Intersect(gallery.CollectionOfImages.Select(i => i.Url)));
                // Unhides the image by its id; hiding hidden images again must then still show
                // both.
                await PreviewOptionAsync(b, gallery.CollectionOfImages.ToList().FindIndex(i => i.Id == hidden), ImageOptions.UnhideImage);
                await b.Run("ShowHideHiddenImagesCommand");
                await b.WaitFor<ShootEventGalleryViewModel>(vm => !vm.IsLoadingData && vm.CollectionOfImages?.Count == 2);
            }

            using var h = await TestHost.StartAsync(host.Folder);
            var shoot = await OpenShootAsync(h);
            await h.Run("OpenGalleryCommand");
            // The host's menu offers Delete, confirmed with y.
            await PreviewOptionAsync(h, 0, ImageOptions.DeleteImage, "y");
            Assert.Single((await h.WaitFor<ShootEventGalleryViewModel>(vm => vm.CollectionOfImages?.Count == 1)).LargeImageCollection);
            Assert.Single(await TestHost.Resolve<IShootService>().GetEventImagesAsync(shoot.ShootItem.Shoot.Id));
            // The last photo is deleted meanwhile from another phone, so the delete here fails.
            var left = (await h.WaitFor<ShootEventGalleryViewModel>()).CollectionOfImages[0];
            // Deleting through the service stands in for the other phone, and it reports success.
            Assert.True(await TestHost.Resolve<IShootService>().DeleteImageFromGalleryAsync(left, shoot.ShootItem.Shoot.Id));
            // The screen still lists the image, so its delete fails: the alert is shown and the
            // preview stays open.
            await PreviewOptionAsync(h, 0, ImageOptions.DeleteImage, "y");
            Assert.Contains($"[alert] {MessageResources.FailedToDeleteImage}", h.Output);
            await h.WaitFor<ShootEventGalleryPreviewViewModel>();
        }

        // Job 29: from the home tray a photo goes to a chosen shoot; back from its gallery shows that shoot.
        [Fact]
        public async Task UploadPhotoFromHomeTray()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            // A shoot from yesterday is the only one the tray's picker lists.
            await ArrangeAsync(h, DateTime.Today.AddDays(-1));
            await h.Run("UploadPhotoCommand");
            await h.WaitFor<UploadPhotoToViewModel>(vm => vm.Items?.Count == 1);
            // Picking it opens that shoot's gallery, where the upload runs.
            await h.Run("ItemClickCommand Items[0]");
            await UploadPhotoAsync(h);
            // Back from the gallery must land on the shoot rather than the tray.
            await h.Run("GoBackCommand");

            var shoot = await h.WaitFor<UpcomingShootViewModel>();
            Assert.Equal(Estate, shoot.LocationName);
            Assert.Single(await TestHost.Resolve<IShootService>().GetEventImagesAsync(shoot.ShootItem.Shoot.Id));
        }

        /// <summary>
        /// Only shoot rows, skipping section headers; it gives an empty list while Items is still
        /// null, so WaitFor conditions can call it at any time.
        /// </summary>
        private static List<ShootEventItemViewModel> Shoots(ShootsViewModel vm) =>
            vm.Items?.OfType<ShootEventItemViewModel>().ToList() ?? new List<ShootEventItemViewModel>();

        /// <summary>
        /// Index of the first match; First throws when nothing matches, which stops the test at the
        /// step that expected the item.
        /// </summary>
        private static int IndexOf<T>(IEnumerable<T> items, Func<T, bool> match) =>
            items.Select((item, i) => match(item) ? i : -1).First(i => i >= 0);

        /// <summary>
        /// Reads the shoot as the service stores it, not from a screen.
        /// </summary>
        private static Task<Shoot> ShootOnServer(string id) => TestHost.Resolve<IShootService>().GetShootFromIdAsync(id);

        /// <summary>
        /// Single throws unless exactly one gun of the shoot has that e-mail.
        /// </summary>
        private static ShootInvitationStatus MyStatus(Shoot shoot, string email) => shoot.Guns.Single(g => g.Email == email).Status;

        /// <summary>
        /// A new host arranges a shoot at the estate inviting a new e-mail, runs afterArranging, and
        /// leaves; returns the host's app folder and the guest's e-mail.
        /// </summary>
        private static async Task<(string Folder, string Guest)> HostArrangesAsync(DateTime date, Func<TestHost, Task> afterArranging = null)
        {
            // Made here so the caller can sign a second session up with it later.
            var guest = TestHost.NewEmail();
            using var a = await TestHost.StartAsync();
            await a.SignUpAsync();
            await ArrangeAsync(a, date, guest);
            if (afterArranging != null)
            {
                // Runs as the host, before the session is disposed.
                await afterArranging(a);
            }
            // The folder lets a later StartAsync resume as this host.
            return (a.Folder, guest);
        }

        /// <summary>
        /// Arranges a shoot at the estate from the home tray (which opens Arrange for a user with no
        /// shoots, and for the rest of that session), inviting the guests from the address book;
        /// ends back on the main screen.
        /// </summary>
        private static async Task ArrangeAsync(TestHost h, DateTime date, params string[] guests)
        {
            await h.Run("HomeDrawer.RecentShootButtonCommand");
            await PickEstateAsync(h);
            // The date is set as a property rather than through the calendar.
            await h.Run($"SelectedDate = {date:yyyy-MM-dd}");
            // Without guests the shoot is sent directly; with guests the send goes through the
            // message screen.
            if (guests.Length == 0)
            {
                await SendAsync(h);
                return;
            }
            await h.PickContactsAsync("SelectGunsCommand", guests);
            await h.Run("SelectGunsCommand");
            // Waits until the picks reach Arrange before sending.
            await h.WaitFor<ArrangeShootViewModel>(vm => vm.HasSelectedGuns);
            await h.Run("EnterNewShootCommand");
            await h.WaitFor<InvitationMessageViewModel>();
            await h.Run($"Message = {Message}");
            await h.Run("ConfirmMessageCommand");
            await h.WaitFor<ConfirmationScreenViewModel>();
            // Closing the confirmation returns to the main screen, where the next step starts.
            await h.Run("CloseCommand");
            await h.WaitFor<MainScreenViewModel>();
        }

        private static async Task PickEstateAsync(TestHost h)
        {
            await h.WaitFor<ArrangeShootViewModel>();
            await h.Run("ChooseLocationCommand");
            // Waits for the estate to appear among the loaded locations before clicking it.
            var picker = await h.WaitFor<LocationSelectionViewModel>(vm => vm.Items?.Any(i => i.Name == Estate) == true);
            await h.Run($"ItemClickCommand Items[{IndexOf(picker.Items, i => i.Name == Estate)}]");
            await h.Run("ConfirmCommand");
            await h.WaitFor<ArrangeShootViewModel>(vm => vm.SelectedLocation != null);
        }

        /// <summary>
        /// On Arrange: the private-shoot row, a place, a postcode, a date, and Pheasant and Duck.
        /// </summary>
        private static async Task PickPrivateAsync(TestHost h, string place, string postcode, DateTime date)
        {
            await h.WaitFor<ArrangeShootViewModel>();
            await h.Run("ChooseLocationCommand");
            // The private-shoot row is the picker's first item.
            await h.WaitFor<LocationSelectionViewModel>(vm => vm.Items?.FirstOrDefault()?.IsPrivateShoot == true);
            await h.Run("ItemClickCommand Items[0]");
            await h.Run("ConfirmCommand");
            await h.WaitFor<ArrangeShootViewModel>(vm => vm.IsPrivateShoot);
            await h.Run($"PrivateShootLocation = {place}");
            // A null postcode is sent as the text "null".
            await h.Run($"PrivatePostcode = {postcode ?? "null"}");
            await h.Run($"SelectedDate = {date:yyyy-MM-dd}");
            // Without quarry the button stays off, even with place, postcode and date filled in.
            Assert.False((await h.WaitFor<ArrangeShootViewModel>()).ArrangeShootBtnEnabled);
            await h.Run("SelectQuarryCommand");
            var quarry = await h.WaitFor<SelectionViewModel>(vm => vm.Items?.Count > 0);
            await h.Run($"ItemSelectCommand Items[{IndexOf(quarry.Items, i => i.Caption == "Pheasant")}]");
            await h.Run($"ItemSelectCommand Items[{IndexOf(quarry.Items, i => i.Caption == "Duck")}]");
            await h.Run("GoBackCommand");
            // Returns once the picks are on Arrange, named in picking order.
            await h.WaitFor<ArrangeShootViewModel>(vm => vm.SelectedQuarry == "Pheasant, Duck");
        }

        /// <summary>
        /// Arranges a private shoot at Home farm in five days from the home tray; ends back on the main screen.
        /// </summary>
        private static async Task ArrangePrivateAsync(TestHost h, string postcode)
        {
            await h.Run("HomeDrawer.RecentShootButtonCommand");
            await PickPrivateAsync(h, "Home farm", postcode, DateTime.Today.AddDays(5));
            await SendAsync(h);
        }

        private static async Task SendAsync(TestHost h)
        {
            await h.Run("EnterNewShootCommand");
            await h.WaitFor<ConfirmationScreenViewModel>();
            await h.Run("CloseCommand");
            await h.WaitFor<MainScreenViewModel>();
        }

        private static async Task<UpcomingShootViewModel> OpenShootAsync(TestHost h)
        {
            var list = await h.WaitFor<ShootsViewModel>(vm => Shoots(vm).Any());
            // Opens the first shoot row; its index counts headers, because Items includes them.
            await h.Run($"ItemClickCommand Items[{list.Items.IndexOf(Shoots(list)[0])}]");
            // Waits until the screen has its shoot.
            return await h.WaitFor<UpcomingShootViewModel>(vm => vm.ShootItem != null);
        }

        private static async Task<EventNoteViewModel> WriteNoteAsync(TestHost h, string note)
        {
            await h.Run("OpenNotesCommand");
            await h.WaitFor<EventNoteViewModel>();
            await h.Run("EditNoteCommand");
            await h.Run($"NoteMessage = {note}");
            await h.Run("UpdateNoteCommand");
            // Done once editing has ended and the user's note is shown.
            return await h.WaitFor<EventNoteViewModel>(vm => !vm.EditNote && vm.HasUserNote);
        }

        /// <summary>
        /// In a shoot's gallery: a new picture from the phone's gallery, uploaded from the drop-down.
        /// </summary>
        private static async Task UploadPhotoAsync(TestHost h)
        {
            var gallery = await h.WaitFor<ShootEventGalleryViewModel>(vm => !vm.IsLoadingData && vm.CollectionOfImages != null);
            // Count and path are taken before picking so that the checks can tell the new picture
            // from the old one.
            var (count, before) = (gallery.CollectionOfImages.Count, gallery.EventDropdownMenuVM.ImagePath);
            await h.Run("AddImageFromGalleryCommand");
            // Picking must produce a new path.
            Assert.NotEqual(before, gallery.EventDropdownMenuVM.ImagePath);
            await h.Run("EventDropdownMenuVM.UploadCommand");
            // The upload is done when one more image is listed.
            await h.WaitFor<ShootEventGalleryViewModel>(vm => vm.CollectionOfImages.Count == count + 1);
        }

        /// <summary>
        /// Opens a picture of the gallery and picks the one option its menu offers, then gives the
        /// answers that follow.
        /// </summary>
        private static async Task PreviewOptionAsync(TestHost h, int index, ImageOptions expected, params string[] then)
        {
            // Waits until the gallery has an image at that index.
            await h.WaitFor<ShootEventGalleryViewModel>(vm => !vm.IsLoadingData && vm.CollectionOfImages?.Count > index);
            await h.Run($"OpenPreviewCommand CollectionOfImages[{index}]");
            Assert.Equal(expected, (await h.WaitFor<ShootEventGalleryPreviewViewModel>()).GetImageOptions());
            // Option 1 takes the single menu option, then the given answers follow.
            h.Answer(then.Prepend("1").ToArray());
            await h.Run("OpenOptionsCommand");
        }

        // Job 18, picking again: a user with no guns yet finds the address-book guns picked before still listed and picked when the picker opens again.
        [Fact]
        public async Task PickedContactsStayPickedWhenPickerOpensAgain()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await h.Run("HomeDrawer.RecentShootButtonCommand");
            await PickEstateAsync(h);
            await h.PickContactsAsync("SelectGunsCommand", "ann.smith@example.com");
            await h.Run("SelectGunsCommand");
            await h.WaitFor<ArrangeShootViewModel>(vm => vm.HasSelectedGuns);

            // Reopens the picker; the earlier pick must be both in the selected list and marked in
            // the full list.
            await h.Run("SelectGunsCommand");
            var picker = await h.WaitFor<GunsInviteViewModel>(vm => !vm.Loading);
            Assert.Equal("ann.smith@example.com", Assert.Single(picker.SelectedUserList).Gun.Email);
            Assert.Contains(picker.GunsList, g => g.Selected && g.Gun.Email == "ann.smith@example.com");
        }
    }
}
