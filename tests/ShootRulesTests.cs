// Rules and error paths that the shoot jobs (16-29) rest on; helpers are in ShootJobsTests.cs.
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BriteRen.Common.Enum;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels;
using Xamarin.Essentials;
using Xunit;

namespace BriteRen.Tests
{
    public partial class ShootJobsTests
    {
        // ShootService.RemoveUnattendedPastShoots: a guest keeps a past shoot only if he accepted it; a future one whatever he answered.
        [Fact]
        public async Task PastShootsTheGuestDidNotAttendAreLeftOut()
        {
            // A fresh address, so the guest has no account yet when the shoots are arranged for
            // it; he signs up with it later in run b.
            var guest = TestHost.NewEmail();
            // Day offsets from today paired with the answer the guest will give: three past shoots
            // (accepted, declined, left at invited) and one future shoot declined.
            var answers = new (int Days, ShootInvitationStatus Status)[] { (-3, ShootInvitationStatus.Accepted), (-2, ShootInvitationStatus.Declined),
                (-1, ShootInvitationStatus.Invited), (5, ShootInvitationStatus.Declined) };
            var ids = new string[answers.Length];
            using (var a = await TestHost.StartAsync())
            {
                await a.SignUpAsync();
                foreach (var answer in answers)
                {
                    await ArrangeAsync(a, DateTime.Today.AddDays(answer.Days), guest);
                }
                var shoots = await TestHost.Resolve<IShootService>().GetShootEventsAsync();
                // Each offset is a different date, so Single finds exactly one shoot per answer
                // and ids lines up with answers by index.
                ids = answers.Select(x => shoots.Single(s => s.Date == DateTime.Today.AddDays(x.Days)).Id).ToArray();
            }

            using var b = await TestHost.StartAsync();
            await b.SignUpAsync(guest);
            var me = TestHost.Resolve<IAuthenticationService>().UserDetails.UserId;
            for (var i = 0; i < answers.Length; i++)
            {
                // The service must report success for each answer before the list is read.
                Assert.True(await TestHost.Resolve<IShootService>().UpdateGunStatusAsync(ids[i], me, answers[i].Status));
            }
            // Moving to another tab and back shows the shoots tab again after the answers were
            // sent.
            await b.Run("tab 2");
            await b.Run("tab 1");

            // Of the four shoots, the past Declined (-2) and past Invited (-1) are dropped. That
            // leaves 2: the past Accepted (-3) and the future Declined (5).
            var list = await b.WaitFor<ShootsViewModel>(vm => Shoots(vm).Count == 2);
            // The order is checked too: the future shoot comes before the past one.
            Assert.Equal(new[] { (5, ShootInvitationStatus.Declined), (-3, ShootInvitationStatus.Accepted) },
                Shoots(list).Select(s => ((s.Shoot.Date - DateTime.Today).Days, s.ShootInvitationStatus)));
        }

        // OfflineCachingService: offline, the cached next shoot opens; a note and a photo made there are kept on the
        // phone and sent when the connection returns, and only then: a later reconnect resends neither.
        [Fact]
        public async Task NoteAndPhotoMadeOfflineAreSentOnReconnect()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await ArrangeAsync(h, DateTime.Today.AddDays(2));
            // The shoot is read while online, so its id is known before the connection drops.
            var id = Shoots(await h.WaitFor<ShootsViewModel>(vm => Shoots(vm).Any()))[0].Shoot.Id;
            await h.SetOnlineAsync(false);
            // Offline the app shows the upcoming shoot from its cache, and the wait ends once the
            // view model sees the connection as down.
            var shoot = await h.WaitFor<UpcomingShootViewModel>(vm => !vm.IsConnectedToInternet);
            Assert.Equal(id, shoot.ShootItem.Shoot.Id);
            await h.Run("OpenGalleryCommand");
            await UploadPhotoAsync(h);
            await h.Run("GoBackCommand");
            await h.WaitFor<UpcomingShootViewModel>();
            await WriteNoteAsync(h, "Written in the field");
            // Neither the note nor the photo has reached the server while offline.
            Assert.Empty((await ShootOnServer(id)).Notes);
            Assert.Empty(await TestHost.Resolve<IShootService>().GetEventImagesAsync(id));

            await h.SetOnlineAsync(true);
            Assert.Equal("Written in the field", (await ShootOnServer(id)).Notes.Single().Message);
            Assert.Single(await TestHost.Resolve<IShootService>().GetEventImagesAsync(id));

            await h.Run("EditNoteCommand");
            await h.Run("NoteMessage = Written at home");
            await h.Run("UpdateNoteCommand");
            // An off-and-on cycle after the edit checks that reconnecting does not send the
            // earlier note or photo again: the server still has one note, now with the edited
            // text, and one image.
            await h.SetOnlineAsync(false);
            await h.SetOnlineAsync(true);
            Assert.Equal("Written at home", (await ShootOnServer(id)).Notes.Single().Message);
            Assert.Single(await TestHost.Resolve<IShootService>().GetEventImagesAsync(id));
        }

        // UpcomingShootViewModel opened by id alone (a shoot push): the shoot loads, and so does the position its directions need.
        [Fact]
        public async Task ShootPushOpensShootWithDirections()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await ArrangePrivateAsync(h, "SW1A 1AA");
            var id = Shoots(await h.WaitFor<ShootsViewModel>(vm => Shoots(vm).Any()))[0].Shoot.Id;

            // Only the id travels in the push link, so the shoot must be loaded by id.
            await h.Run($"push briteren://shoot/{id}");
            var shoot = await h.WaitFor<UpcomingShootViewModel>(vm => vm.ShootItem != null);
            Assert.Equal(("Home farm", true), (shoot.LocationName, shoot.IsHost));
            // The printed map line carries the location name with a latitude and longitude, so the
            // position was there when directions ran.
            Assert.Contains("[map] Home farm at 51.501009, -0.141588", await h.Run("DirectionsCommand"));
        }

        // ShootService.GetUserStatusForEvent: a shoot that does not list the signed-in user reads as Declined, and not attended.
        [Fact]
        public async Task ShootWithoutTheUserReadsAsDeclined()
        {
            // Declared outside the block so the shoot read in run a stays usable after that run is
            // disposed.
            BriteRen.Common.Models.Shoot shoot;
            using (var a = await TestHost.StartAsync())
            {
                await a.SignUpAsync();
                await ArrangeAsync(a, DateTime.Today.AddDays(-1));
                shoot = (await TestHost.Resolve<IShootService>().GetShootEventsAsync()).Single();
            }

            using var b = await TestHost.StartAsync();
            // A different new user, not listed on the shoot.
            await b.SignUpAsync();
            var service = TestHost.Resolve<IShootService>();
            // The shoot is a day old, so HasAttendedShoot is asked about a past shoot.
            Assert.Equal((ShootInvitationStatus.Declined, false), (service.GetUserStatusForEvent(shoot), service.HasAttendedShoot(shoot)));
        }
    }
}
