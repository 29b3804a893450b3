/*
 * Drives the app's sign-in screens through typed lines and checks the view model left on screen,
 * the printed alerts and what the local store keeps. Each test uses TestHost runs against one
 * server, so an account made in one run can be signed into from the next. A run started with an
 * earlier run's Folder reopens that run's stored credentials and preferences, which is how
 * automatic sign-in and stored credentials are checked. Any other run starts on the intro screens
 * with nothing stored. Temporary passwords are read back from the server's log through
 * TestHost.Mail.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels;
using Xunit;

namespace BriteRen.Tests
{
    // Jobs 1-6 (sign-in) and the local store's credentials.
    public class SignInTests
    {
        /// <summary>
        /// Creates the account in a throwaway run and disposes it. The caller's next StartAsync
        /// then gets a fresh folder with no stored sign-in, so it starts on the intro screens with
        /// a known e-mail and TestHost.Password.
        /// </summary>
        static async Task<string> RegisteredUserAsync()
        {
            using var h = await TestHost.StartAsync();
            return await h.SignUpAsync();
        }

        // Job 1: a new start with stored credentials signs in by itself.
        [Fact]
        public async Task NewStartSignsInAutomatically()
        {
            string folder, email;
            using (var h = await TestHost.StartAsync())
            {
                email = await h.SignUpAsync();
                // Kept so the next run can reopen the same app folder, which holds the stored
                // credentials and preferences.
                folder = h.Folder;
            }

            using var again = await TestHost.StartAsync(folder);
            // Reaching the main screen with no lines typed shows the stored credentials were used.
            await again.WaitFor<MainScreenViewModel>();
            Assert.Equal(email, TestHost.Resolve<IAuthenticationService>().UserDetails.UserEmail);
        }

        // Job 2: intro pages, then Log in and Register (with its terms link).
        [Fact]
        public async Task IntroPagesLeadToLoginAndRegister()
        {
            using var h = await TestHost.StartAsync();
            var intro = await h.WaitFor<OnBoardViewModel>();
            // Page id 2 is the third intro page, so it is matched against the screen-three title.
            await h.Run("CurrentPageId = 2");
            Assert.Equal(StringResources.OnBoardingScreenThreeTitle, intro.OnBoardTitle);

            await h.Run("LoginCommand");
            await h.WaitFor<LoginViewModel>();
            await h.Run("back");
            await h.WaitFor<OnBoardViewModel>();
            await h.Run("RegisterCommand");
            await h.WaitFor<SignupViewModel>();
            // The terms link is checked by the browser line it prints.
            Assert.Contains("[browser]", await h.Run("ViewTermsAndConditionsCommand"));
        }

        // Job 3: registering signs the new user in; the token's payload gives the user details.
        [Fact]
        public async Task RegisterSignsInTheNewUser()
        {
            using var h = await TestHost.StartAsync();
            // Names other than SignUpAsync's defaults, so matching them proves they come from this
            // registration.
            var email = await h.SignUpAsync(firstName: "Ann", lastName: "Lee");

            var user = TestHost.Resolve<IAuthenticationService>().UserDetails;
            Assert.Equal(email, user.UserEmail);
            Assert.Equal("Ann", user.UserFirstName);
            Assert.Equal("Lee", user.UserLastName);
            Assert.False(string.IsNullOrEmpty(user.UserId));
            Assert.DoesNotContain("[error]", h.Output);
        }

        // Job 3 error path: an e-mail already registered is refused and cleared.
        [Fact]
        public async Task RegisterWithUsedEmailIsRefused()
        {
            var email = await RegisteredUserAsync();
            using var h = await TestHost.StartAsync();
            await h.WaitFor<OnBoardViewModel>();
            await h.Run("RegisterCommand");
            var signup = await h.WaitFor<SignupViewModel>();
            // The e-mail is typed in upper case and is still refused, so the used-address check
            // ignores case.
            foreach (var line in new[] { "FirstName = A", "LastName = B", $"Email = {email.ToUpperInvariant()}", "Password = other12", "RepeatPassword = other12", "AcceptTermsCommand" })
            {
                await h.Run(line);
            }

            Assert.Contains($"[alert] {ErrorResources.AccountAlreadyInUseTitle}", await h.Run("RegisterUserCommand"));
            // The refused address is cleared, and the registered dialog that SignUpAsync waits for
            // stays hidden.
            Assert.True(string.IsNullOrEmpty(signup.Email));
            Assert.False(signup.ShowUserRegisteredDialog);
        }

        // Job 4: sign in (e-mail in any case); a wrong password is refused first.
        [Fact]
        public async Task SignInWithEmailAndPassword()
        {
            var email = await RegisteredUserAsync();
            using var h = await TestHost.StartAsync();
            // SignInAsync only types the lines and presses Log in without waiting, so the failure
            // is read from the login screen left shown.
            await h.SignInAsync(email, "wrong-password");
            var login = await h.WaitFor<LoginViewModel>();
            Assert.Contains($"[alert] {ErrorResources.EmailPasswordIncorrectTitle}", h.Output);
            // A wrong password both raises the alert and marks the password field, and the typed
            // password is cleared.
            Assert.True(login.ShowPasswordError);
            Assert.True(string.IsNullOrEmpty(login.Password));

            // Typed in upper case, while NewEmail makes lower-case addresses, so the later check
            // shows the stored e-mail is the registered one, not the typed one.
            await h.Run($"Username = {email.ToUpperInvariant()}");
            await h.Run($"Password = {TestHost.Password}");
            await h.Run("LoginCommand");
            await h.WaitFor<MainScreenViewModel>();
            Assert.Equal(email, TestHost.Resolve<IAuthenticationService>().UserDetails.UserEmail);
        }

        // Job 5: the reset e-mail is asked for the address typed at login; a blank address is refused.
        [Fact]
        public async Task ForgottenPasswordSendsReset()
        {
            var email = await RegisteredUserAsync();
            using var h = await TestHost.StartAsync();
            await h.WaitFor<OnBoardViewModel>();
            await h.Run("LoginCommand");
            await h.WaitFor<LoginViewModel>();
            await h.Run($"Username = {email}");
            await h.Run("ForgotPasswordCommand");
            var forgot = await h.WaitFor<ForgotPasswordViewModel>();
            // The address typed on the login screen is carried into the reset screen.
            Assert.Equal(email, forgot.Email);

            await h.Run("Email = ");
            Assert.Contains($"[alert] {ErrorResources.ErrorForgotPasswordTitle}", await h.Run("ResetEmailCommand"));
            await h.Run($"Email = {email}");
            Assert.Contains($"[alert] {MessageResources.ForgotPasswordResetTitle}", await h.Run("ResetEmailCommand"));
            await h.WaitFor<LoginViewModel>();
            // The server logs the temporary password it would mail, and Mail finds it for this
            // address.
            Assert.NotNull(TestHost.Mail(email));
        }

        // Job 6: signing in with the temporary password asks for a new one, which then signs in.
        [Fact]
        public async Task TemporaryPasswordLeadsToNewPassword()
        {
            var email = await RegisteredUserAsync();
            using (var h = await TestHost.StartAsync())
            {
                await h.WaitFor<OnBoardViewModel>();
                await h.Run("LoginCommand");
                await h.WaitFor<LoginViewModel>();
                await h.Run($"Username = {email}");
                await h.Run("ForgotPasswordCommand");
                await h.WaitFor<ForgotPasswordViewModel>();
                await h.Run("ResetEmailCommand");
                await h.WaitFor<LoginViewModel>();
                var temporary = TestHost.Mail(email);
                Assert.NotNull(temporary);

                await h.Run($"Password = {temporary}");
                await h.Run("LoginCommand");
                // A temporary password leads to the new-password screen rather than the main
                // screen.
                var create = await h.WaitFor<CreateNewPasswordViewModel>();
                await h.Run("Password = newpass1");
                await h.Run("RepeatPassword = newpass2");
                // Different entries keep the create command disabled.
                Assert.False(create.CanCreateNewPassword);
                await h.Run("RepeatPassword = newpass1");
                await h.Run("CreateNewPasswordCommand");
                await h.WaitFor<MainScreenViewModel>();
                // The secure store now keeps the new password under the e-mail as key.
                Assert.Equal("newpass1", await TestHost.Resolve<ISecureStorageService>().GetAsync<string>(email));
            }

            using var next = await TestHost.StartAsync();
            // A fresh folder has no stored password, so this sign-in checks that the server
            // accepts the new password.
            await next.SignInAsync(email, "newpass1");
            await next.WaitFor<MainScreenViewModel>();
        }

        // Rule: the local store keeps the credentials of a sign-in, the password encrypted, and a new start reads them back.
        [Fact]
        public async Task SignInCredentialsAreStoredEncrypted()
        {
            var email = await RegisteredUserAsync();
            string folder;
            using (var h = await TestHost.StartAsync())
            {
                await h.SignInAsync(email);
                await h.WaitFor<MainScreenViewModel>();
                folder = h.Folder;
            }

            using var again = await TestHost.StartAsync(folder);
            await again.WaitFor<MainScreenViewModel>();
            var storage = TestHost.Resolve<ISecureStorageService>();
            // The e-mail is kept as the default id, and the password stored under it reads back as
            // typed.
            Assert.Equal(email, await storage.GetDefaultId());
            Assert.Equal(TestHost.Password, await storage.GetAsync<string>(email));
            // Every file under the app folder is searched, preferences included, and the password
            // must not appear in any of them as UTF-8 text.
            foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                Assert.DoesNotContain(TestHost.Password, Encoding.UTF8.GetString(File.ReadAllBytes(file)));
            }
        }
    }
}
