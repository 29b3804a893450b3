/*
 * Checks the validation and look-up rules behind sign-up, enquiries and Explore, mostly by driving
 * a running TestHost. Text lines sent to Run either set a view-model property ("Name = value") or
 * invoke a command by name. WaitFor then yields a view model of the requested type, optionally
 * once a condition on it holds. Each case table runs top to bottom against one form, so every
 * row's expected button state depends on all rows above it. The opacity converter is instead
 * called directly under a German culture, and the postcode look-up goes straight through a
 * resolved service.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BriteRen.Common;
using BriteRen.Common.Converters;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels;
using Xunit;

namespace BriteRen.Tests
{
    // Rules the sign-in and Explore jobs rest on: form validation, postcodes, token expiry, paging.
    public class RuleTests
    {
        // Sign-up form: names, password >= 6 and repeated, optional but valid e-mail and phone, terms.
        [Fact]
        public async Task SignupValidation()
        {
            using var h = await TestHost.StartAsync();
            await h.WaitFor<OnBoardViewModel>();
            // Register on the onboarding screen leads to the sign-up screen.
            await h.Run("RegisterCommand");
            var vm = await h.WaitFor<SignupViewModel>();
            // Filling every required field and accepting the terms gives an enabled button as the
            // baseline, so each later row changes one thing from a valid form.
            foreach (var line in new[] { "FirstName = Ann", "LastName = Lee", "Password = secret1", "RepeatPassword = secret1", "AcceptTermsCommand" })
            {
                await h.Run(line);
            }
            Assert.True(vm.RegisterButtonEnabled); // e-mail and phone are optional

            // A row that breaks a rule is followed by one that restores it; the last row toggles
            // the terms off. The phone rows show that 11 digits starting with 0, 10 digits without
            // it, or an empty value are accepted, while a leading 1 or a letter is not.
            var cases = new (string Line, bool Enabled)[]
            {
                ("Email = ann@", false), ("Email = Ann@Example.com", true),
                ("PhoneNumber = 17123456789", false), ("PhoneNumber = 07123456789", true),
                ("PhoneNumber = 7123456789", true), ("PhoneNumber = 71234a6789", false), ("PhoneNumber = ", true),
                ("Password = short", false), ("Password = secret1", true), ("RepeatPassword = secret2", false),
                ("RepeatPassword = secret1", true), ("LastName = ", false), ("LastName = Lee", true), ("AcceptTermsCommand", false),
            };
            foreach (var (line, enabled) in cases)
            {
                await h.Run(line);
                // The row text is the assertion message, so a failure names the line that caused
                // it.
                Assert.True(enabled == vm.RegisterButtonEnabled, line);
            }
            Assert.Equal("ann@example.com", vm.Email);

            // The repeat field checks length before match: "abc" is both short and different, yet
            // gets the length message.
            await h.Run("RepeatPassword = abc");
            Assert.Equal(ErrorResources.PasswordNotLongEnough, vm.RepeatPasswordErrorMessage);
            await h.Run("RepeatPassword = abcdefg");
            Assert.Equal(ErrorResources.PasswordDoNotMatch, vm.RepeatPasswordErrorMessage);
        }

        // Enquiry form: the contact preference decides which fields are needed; an invalid e-mail always blocks.
        [Fact]
        public async Task EnquiryValidation()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            // Tabs are numbered from one here; the Explore view model is Tabs[1] in the paging
            // test.
            await h.Run("tab 2");
            var explore = await h.WaitFor<ExploreViewModel>(e => e.ItemsCount > 0);
            // Picks the first Explore item that carries a location, because the list can also hold
            // items without one.
            await h.Run($"ItemClickCommand Items[{explore.Items.ToList().FindIndex(i => i.Location != null)}]");
            await h.WaitFor<LocationDetailsViewModel>();
            await h.Run("GoToEnquireCommand");
            var vm = await h.WaitFor<EnquiryViewModel>();
            // The form opens with the estate's top bag size already filled in.
            Assert.Equal(vm.Location.BagRangeMax, vm.BagSizeMax);

            // Each preference command is expected to turn the button off until a field is entered
            // again, and re-entering the same value turns it back on. The last rows show that with
            // no preference a short phone number enables sending, while a valid e-mail alone does
            // not.
            var cases = new (string Line, bool Enabled)[]
            {
                ("PhoneNumber = 7123456789", true), ("Email = ", false),
                ("PhoneCommand", false), ("PhoneNumber = 7123456789", true), ("Email = bad@", false), ("Email = a@b.co", true),
                ("EmailCommand", false), ("Email = a@b.co", true),
                ("NoPreferenceCommand", false), ("Email = a@b.co", false), ("PhoneNumber = 01234", true),
            };
            foreach (var (line, enabled) in cases)
            {
                await h.Run(line);
                Assert.True(enabled == vm.SendBtnEnabled, line);
            }
        }

        // Postcode look-up: an unknown postcode gives the default position.
        [Fact]
        public async Task PostcodeCheckAndPosition()
        {
            using var h = await TestHost.StartAsync();
            var locations = TestHost.Resolve<ILocationService>();

            // A postcode that is not one; the look-up is expected to return SharedConfig's default
            // coordinates instead of failing.
            var unknown = await locations.GetLocationFromPostcode("ZZ9 9ZZ");
            // Compared as a tuple, so one assertion covers both coordinates.
            Assert.Equal((SharedConfig.Instance.DefaultCoordinates.Latitude, SharedConfig.Instance.DefaultCoordinates.Longitude), (unknown.Latitude, unknown.Longitude));
        }

        // Paging: pages are fetched until a short one, without repeats; load-more after a short page fetches nothing.
        [Fact]
        public async Task ExplorePagesUntilShortPage()
        {
            using var h = await TestHost.StartAsync();
            await h.SignUpAsync();
            // Tabs[1] is the Explore tab's view model. The page size is set before the tab opens
            // so that the very first load already uses pages of two.
            var explore = (ExploreViewModel)h.Host.Presenter.Top.Tabs[1];
            explore.ItemsPerPage = 2;
            await h.Run("tab 2");
            await h.WaitFor<ExploreViewModel>(e => e.ItemsCount > 0);
            // Sorted because page order is not asserted. With pages of two, four names take two
            // full pages and a short third; a repeated page would show up as an extra name.
            var names = explore.Items.Select(i => i.Location.Title).OrderBy(n => n).ToList();
            Assert.Equal(new[] { "Ashcombe Valley Estate", "Cotswold Ridge Estate", "Fenmarsh Duck Flight", "Hartley Wold Shoot" }, names);

            // With a far larger page size, a load-more that still fetched would bring in new or
            // repeated items, so an unchanged list shows that nothing was fetched.
            explore.ItemsPerPage = 200;
            await h.Run("LoadMoreCommand");
            Assert.Equal(names, explore.Items.Select(i => i.Location.Title).OrderBy(n => n).ToList());
        }

        // Disabled views: the opacity written in a layout reads the same on a device whose language writes decimals with a comma.
        [Fact]
        public void EnabledViewOpacityIsReadAlikeInEveryLanguage()
        {
            // Saved so the finally block can restore the thread's culture for later tests.
            var culture = CultureInfo.CurrentCulture;
            // German writes a half as 0,5, so reading the "0.5" parameter with this culture would
            // give a different number.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // A disabled view (false) takes the parameter as its opacity; an enabled one
                // (true) gets 1 whatever the parameter.
                Assert.Equal(0.5f, new EnabledViewConverter().Convert(false, typeof(float), "0.5", CultureInfo.CurrentCulture));
                Assert.Equal(1f, new EnabledViewConverter().Convert(true, typeof(float), "0.5", CultureInfo.CurrentCulture));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        // Resource text: a missing key gives nothing rather than an error.
        [Fact]
        public async Task ResourceTextOfNoKeyIsNull()
        {
            using var h = await TestHost.StartAsync();
            var intro = await h.WaitFor<OnBoardViewModel>();
            // The view model's indexer looks text up by key; a null key must give null rather than
            // throw.
            Assert.Null(intro[null]);
        }
    }
}
