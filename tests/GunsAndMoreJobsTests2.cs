using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.More;
using BriteRen.Common.ViewModels.Offline;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using Xunit;

namespace BriteRen.Tests
{
    /// <summary>
    /// Jobs 39-51 (More tab, offline, push, analytics, session).
    /// </summary>
    public partial class GunsAndMoreJobsTests
    {
        // Job 39: the More tab shows the user's name and counts accepted guns only.
        [Fact]
        public async Task ProfileSummaryShowsNameAndAcceptedGuns()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync(firstName: "Ann", lastName: "Lee"));
            await Api.Friends(me, await Api.Register("Bob"));
            await Api.Invite(me, await Api.Register("Cat"));

            var more = await OpenMore(h);

            Assert.Equal("Ann Lee", more.Username);
            Assert.Equal(1, more.GunCount);
        }

        // Job 40: a new name, phone number and avatar (picked from the photo menu) are saved, and the More tab reloads with them.
        [Fact]
        public async Task UpdateUserDetailsSavesNameAndPhone()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync(firstName: "Ann", lastName: "Lee"));
            await OpenMore(h);
            await h.Run("OpenUpdateAccountDetailsCommand");
            await h.WaitFor<UpdateUserDetailsViewModel>();
            await h.Run("FirstName = Anna");
            await h.Run("PhoneNumber = 07700900123");
            h.Answer("2");
            Assert.Contains($"[2] {StringResources.SelectPhotoButton}", await h.Run("OptionsCommand"));
            await h.Run("SaveChangesCommand");

            await h.WaitFor<MoreViewModel>(vm => vm.Username == "Anna Lee");
            var user = await Api.Call(me, HttpMethod.Get, "");
            Assert.Equal("Anna", (string)user["firstName"]);
            Assert.EndsWith("7700900123", (string)user["phoneNumber"]);
            Assert.False(string.IsNullOrEmpty((string)user["avatar"]));
        }

        // Job 40, rule: a phone number is 10 digits, or 11 starting with 0; only a valid, changed one can be saved.
        [Fact]
        public async Task UpdateUserDetailsPhoneRule()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await OpenMore(h);
            await h.Run("OpenUpdateAccountDetailsCommand");
            var details = await h.WaitFor<UpdateUserDetailsViewModel>();

            foreach (var (phone, valid) in new[] { ("0770090012", true), ("07700900123", true), ("17700900123", false), ("077009001", false), ("07700a0012", false), ("", false) })
            {
                await h.Run($"PhoneNumber = \"{phone}\"");
                Assert.True(valid != details.ShowPhoneNumberErrorMessage, phone);
                Assert.True(valid == details.CanSaveChanges, phone);
            }
        }

        // Job 41: changing the password asks for confirmation, sends the reset and signs the user out for good.
        [Fact]
        public async Task ChangePasswordSignsOut()
        {
            string folder;
            using (var h = await TestHost.StartAsync())
            {
                await h.SignUpAsync();
                folder = h.Folder;
                await OpenMore(h);
                await h.Run("OpenUpdateAccountDetailsCommand");
                await h.WaitFor<UpdateUserDetailsViewModel>();
                h.Answer("y");
                await h.Run("ChangePasswordCommand");
                await h.WaitFor<OnBoardViewModel>();
            }

            using var again = await TestHost.StartAsync(folder);
            await again.WaitFor<OnBoardViewModel>();
        }

        // Job 42: a licence photo picked from the gallery is uploaded and stored on the profile.
        [Fact]
        public async Task GunLicencePhotoIsUploadedAndSaved()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            await OpenMore(h);
            await h.Run("ViewShotgunLicenceCommand");
            await h.WaitFor<GunLicenceViewModel>();
            await h.Run("SelectPhotoCommand");

            var licence = await h.WaitFor<GunLicenceViewModel>(vm => !string.IsNullOrEmpty(vm.GunLicence));
            Assert.Equal(licence.GunLicence, (string)(await Api.Call(me, HttpMethod.Get, ""))["gunLicence"]);
        }

        // Job 43: guidelines open on the first topic; picking another shows it and closes the picker.
        [Fact]
        public async Task ShootingGuidelinesPickTopic()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await OpenMore(h);
            await h.Run("ViewShootingGuidelinesCommand");
            var guidelines = await h.WaitFor<ShootingGuidelinesViewModel>(vm => vm.Items?.Count > 1);
            Assert.Equal(guidelines.Items[0].Caption, guidelines.Title);

            await h.Run("ToogleTopicPickerCommand");
            await h.Run("ItemClickCommand Items[1]");

            Assert.Equal(guidelines.Items[1].Caption, guidelines.Title);
            Assert.Equal(guidelines.Items[1].Description, guidelines.Description);
            Assert.False(guidelines.ShowTopics);
        }

        // Job 44: feedback needs a message, takes the picked type and ends on the sent screen.
        [Fact]
        public async Task SendFeedbackWithPickedType()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await OpenMore(h);
            await h.Run("OpenFeedbackCommand");
            await h.WaitFor<FeedbackMainPageViewModel>();
            Assert.Contains("cannot execute", await h.Run("SendFeedbackAsyncCommand"));

            await h.Run("SelectFeedbackTypeCommand");
            var types = await h.WaitFor<FeedbackTypeSelectViewModel>();
            var picked = types.Items[1].Caption;
            await h.Run("ItemClickCommand Items[1]");
            var feedback = await h.WaitFor<FeedbackMainPageViewModel>();
            Assert.Equal(picked, feedback.SelectedFeedbackTypeName);
            await h.Run("FeedbackMessage = Great app");
            await h.Run("SendFeedbackAsyncCommand");

            var final = await h.WaitFor<EnquiryFinalViewModel>();
            Assert.True(final.IsSend && final.IsFeedback);
        }

        // Job 45: the directory opens from the More tab.
        [Fact]
        public async Task DirectoryOpens()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await OpenMore(h);
            await h.Run("OpenDirectoryCommand");
            await h.WaitFor<DirectoryViewModel>();
        }

        // Job 46: offers are listed and one opens its link in the browser.
        [Fact]
        public async Task OffersListAndOpenLink()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await OpenMore(h);
            await h.Run("OpenOffersCommand");
            var offers = await h.WaitFor<OffersViewModel>(vm => !vm.Loading && vm.Items?.Count > 0);

            var printed = await h.Run("Items[0].OpenExternalLinkCommand");

            Assert.Contains($"[browser] {offers.Items[0].Offer.OfferExternalLink}", printed);
        }

        // Job 47: log out after confirming; the next start lands on the intro.
        [Fact]
        public async Task LogoutSignsOutForGood()
        {
            string folder;
            using (var h = await TestHost.StartAsync())
            {
                await h.SignUpAsync();
                folder = h.Folder;
                await OpenMore(h);
                h.Answer("y");
                await h.Run("LogoutCommand");
                await h.WaitFor<OnBoardViewModel>();
                Assert.Null(TestHost.Resolve<IAuthenticationService>().UserDetails);
            }

            using var again = await TestHost.StartAsync(folder);
            await again.WaitFor<OnBoardViewModel>();
        }

        // Job 48: losing the connection tells the user and, with no shoot cached, opens the empty offline game card.
        [Fact]
        public async Task LosingConnectionOpensOfflineGameCard()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await h.SetOnlineAsync(false);
            await h.WaitFor<OfflineEmptyGameCardViewModel>();
            Assert.Contains($"[alert] {MessageResources.OfflineMessageTitle}", h.Output);
            Assert.False(TestHost.Resolve<IConnectivityService>().HasInternetConnection);
        }

        // Job 49: a gun-invite push opens the pending invitations, which load by themselves.
        [Fact]
        public async Task GunInvitePushOpensPendingInvitations()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            var cat = await Api.Register("Cat");
            await Api.Invite(cat, me);

            await h.Run("push briteren://guninvite");

            var pending = await h.WaitFor<PendingInvitationsViewModel>(vm => vm.HasReceivedInvitations);
            Assert.Equal(cat.Id, pending.InvitationsReceivedList.Single().Sender.Id);
        }

        // Job 50: the analytics opt-in is stored, and events are recorded only while it is on.
        [Fact]
        public async Task AnalyticsRecordsOnlyWhenOptedIn()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            await OpenMore(h);

            foreach (var enabled in new[] { true, false })
            {
                await h.Run("OpenUpdateAccountDetailsCommand");
                await h.WaitFor<UpdateUserDetailsViewModel>(vm => vm.AnalyticsEnabled != enabled);
                await h.Run($"AnalyticsEnabled = {enabled}");
                Assert.Equal(enabled, Preferences.Get("AnalyticsPreference", !enabled));
                await h.Run("back");
                await h.WaitFor<MoreViewModel>();

                var before = Analytics.TrackedEvents.Count;
                await h.Run("OpenDirectoryCommand");
                await h.WaitFor<DirectoryViewModel>();
                Assert.Equal(enabled, Analytics.TrackedEvents.Skip(before).Any(e => e.Key == "More"));
                await h.Run("back");
            }
        }

        // Job 51: a valid token is reused; an expired one is renewed silently from the stored credential.
        [Fact]
        public async Task ExpiredTokenIsRenewedFromEncryptedCredential()
        {
            using var h = await TestHost.StartAsync();
            var email = await h.SignUpAsync();
            var auth = TestHost.Resolve<IAuthenticationService>();
            var field = typeof(AuthenticationService).GetField("_token", BindingFlags.NonPublic | BindingFlags.Instance);
            var old = (Token)field.GetValue(auth);
            Assert.Same(old, await auth.GetTokenAsync());
            var expired = new Token(old.AccessToken, old.TokenType, 0);
            field.SetValue(auth, expired);

            await OpenMore(h);

            var renewed = await auth.GetTokenAsync();
            Assert.True(renewed.IsValid);
            Assert.NotSame(expired, renewed);
            Assert.Equal(email, auth.UserDetails.UserEmail);
            Assert.True(Math.Abs((auth.UserDetails.UserCreationDate - DateTime.Now).TotalHours) < 1);
        }

        private static async Task<MoreViewModel> OpenMore(TestHost h)
        {
            await h.Run("tab 4");
            return await h.WaitFor<MoreViewModel>(vm => vm.UserGun != null && !vm.Loading);
        }

        // Job 40, error path: an avatar whose upload fails is reported, and the stored avatar is kept.
        [Fact]
        public async Task FailedAvatarUploadKeepsStoredAvatar()
        {
            using var h = await TestHost.StartAsync();
            var me = await Api.Login(await h.SignUpAsync());
            await Api.Call(me, HttpMethod.Put, "", new { avatar = "http://localhost:5080/kept.png" });
            await OpenMore(h);
            await h.Run("OpenUpdateAccountDetailsCommand");
            var details = await h.WaitFor<UpdateUserDetailsViewModel>();
            h.Answer("2");
            await h.Run("OptionsCommand");
            File.WriteAllBytes(details.Avatar, new byte[0]); // the image host refuses an empty picture

            Assert.Contains($"[alert] {ErrorResources.ImageUploadErrorTitle}", await h.Run("SaveChangesCommand"));
            Assert.Equal("http://localhost:5080/kept.png", (string)(await Api.Call(me, HttpMethod.Get, ""))["avatar"]);
        }
    }
}
