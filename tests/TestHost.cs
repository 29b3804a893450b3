// TestHost: one run of example/'s ExampleHost in its own app folder (fresh temp folder and preferences unless Folder is passed again = a new start), against http://localhost:5080 (started here if nothing answers).
// using var h = await TestHost.StartAsync(); await h.SignUpAsync() / SignInAsync(email, pw); var vm = await h.WaitFor<XViewModel>(vm => cond); string printed = await h.Run("Cmd" | "Prop = v" | "tab 2" | "back");
// h.Answer("y", "text") queues confirmation/input answers; h.Output = all printed lines ([alert] ..., [error] ...); TestHost.Resolve<T>() = the app's IoC; TestHost.Mail(email) = the temporary password the server "mailed" (read from the server's console log: BRITEREN_SERVER_LOG, the one TestHost starts, or .ci/run's).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BriteRen.Example;
using MvvmCross.Platform;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Guns;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriteRen.Tests
{
    public sealed class TestHost : IDisposable
    {
        public const string Password = "secret1";
        private static readonly string Repo = Path.GetDirectoryName(Path.GetDirectoryName(SourcePath()));
        private static readonly string ServerLog = Path.Combine(Path.GetTempPath(), "briteren-tests-server.log");
        private static bool _serverStarted;
        private static bool _swept;
        private readonly Recorder _output = new Recorder();
        private readonly Answers _answers = new Answers();

        public ExampleHost Host { get; } = new ExampleHost();

        public string Folder { get; private set; }

        public string Output => _output.Text;

        public static async Task<TestHost> StartAsync(string folder = null)
        {
            await EnsureServerAsync();
            var root = Path.Combine(Path.GetTempPath(), "briteren-tests");
            foreach (var old in !_swept && Directory.Exists(root) ? Directory.GetDirectories(root) : new string[0])
            {
                try
                {
                    if (Directory.GetLastWriteTimeUtc(old) < DateTime.UtcNow.AddHours(-1))
                    {
                        Directory.Delete(old, true); // app folders of earlier runs
                    }
                }
                catch (IOException)
                {
                }
            }
            _swept = true;
            // Hosts that ran before in this process are gone, but their services stay hooked to the
            // device's static connectivity event: unhook them, and start online.
            typeof(Connectivity).GetField(nameof(Connectivity.ConnectivityChanged), BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            var host = new TestHost { Folder = folder ?? Path.Combine(root, Guid.NewGuid().ToString("N")) };
            Environment.SetEnvironmentVariable("BRITEREN_PREFERENCES_DIR", Path.Combine(host.Folder, "preferences"));
            await host.Host.StartAsync(host.Folder, host._answers, host._output);
            return host;
        }

        public static T Resolve<T>() where T : class => Mvx.Resolve<T>();

        /// <summary>
        /// Opens the gun picker with the command and picks the guests from the address book
        /// (contacts.json in the app folder).
        /// </summary>
        public async Task PickContactsAsync(string openPicker, params string[] guests)
        {
            File.WriteAllText(Path.Combine(Folder, "contacts.json"),
                JsonConvert.SerializeObject(guests.Select((email, i) => new { name = $"Guest {(char)('A' + i)}", email })));
            await Run(openPicker);
            await WaitFor<GunsInviteViewModel>(vm => !vm.Loading);
            await Run("DoOnInviteGunCommand");
            var contacts = await WaitFor<ContactsViewModel>(vm => !vm.Loading && vm.Items?.Count > 0);
            foreach (var guest in guests)
            {
                await Run($"ItemSelectCommand Items[{contacts.Items.ToList().FindIndex(i => (i as ContactsItemViewModel)?.Contact.Email == guest)}]");
            }
            await Run("ConfirmCommand");
            if (Host.Presenter.CurrentViewModel is GunsContainerViewModel)
            {
                await Run("back"); // the contacts' container activity is left empty, as on the phone
            }
            await WaitFor<GunsInviteViewModel>(vm => vm.SelectedUserList.Count == guests.Length);
        }

        /// <summary>Switches the device's network on or off, as the console's line does.</summary>
        public Task SetOnlineAsync(bool online) => Run(online ? "network on" : "network off");

        public static string NewEmail() => $"t{Guid.NewGuid():N}@example.com";

        /// <summary>Runs one typed line (awaited until the app settles) and returns what it printed.</summary>
        public async Task<string> Run(string line)
        {
            var start = _output.Text.Length;
            await Host.ExecuteAsync(line);
            return _output.Text.Substring(start);
        }

        public void Answer(params string[] lines)
        {
            foreach (var line in lines)
            {
                _answers.Lines.Enqueue(line);
            }
        }

        /// <summary>The view model of type T on top of the screen (or the main screen's shown tab), once condition holds.</summary>
        public async Task<T> WaitFor<T>(Func<T, bool> condition = null, int timeoutMs = 15000) where T : class
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                var shown = (Host.Presenter.CurrentViewModel as T) ?? (Host.Presenter.CurrentTab as T);
                if (shown != null && (condition == null || condition(shown)))
                {
                    return shown;
                }
                if (watch.ElapsedMilliseconds > timeoutMs)
                {
                    var output = Output;
                    throw new TimeoutException($"{typeof(T).Name} not shown; on screen {Host.Presenter.CurrentViewModel?.GetType().Name}. Output:\n{output.Substring(Math.Max(0, output.Length - 3000))}");
                }
                await Task.Delay(20);
            }
        }

        /// <summary>Registers a new user through the intro and sign-up screens and lands on the main screen.</summary>
        public async Task<string> SignUpAsync(string email = null, string firstName = "Test", string lastName = "Gun")
        {
            email = email ?? NewEmail();
            await WaitFor<OnBoardViewModel>();
            await Run("RegisterCommand");
            await WaitFor<SignupViewModel>();
            foreach (var line in new[] { $"FirstName = {firstName}", $"LastName = {lastName}", $"Email = {email}", $"Password = {Password}",
                $"RepeatPassword = {Password}", "AcceptTermsCommand", "RegisterUserCommand" })
            {
                await Run(line);
            }
            await WaitFor<SignupViewModel>(vm => vm.ShowUserRegisteredDialog);
            await Run("RegisterUserCommand");
            await WaitFor<MainScreenViewModel>();
            return email;
        }

        public async Task SignInAsync(string email, string password = Password)
        {
            await WaitFor<OnBoardViewModel>();
            await Run("LoginCommand");
            await WaitFor<LoginViewModel>();
            await Run($"Username = {email}");
            await Run($"Password = {password}");
            await Run("LoginCommand");
        }

        /// <summary>The last temporary password the server wrote to its console for this e-mail.</summary>
        public static string Mail(string email)
        {
            var text = new StringBuilder();
            foreach (var log in new[] { Environment.GetEnvironmentVariable("BRITEREN_SERVER_LOG"), ServerLog, "/tmp/briteren-server.log" }.Where(File.Exists))
            {
                using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    text.Append(reader.ReadToEnd());
                }
            }
            return Regex.Matches(text.ToString(), $@"\[mail to {Regex.Escape(email)}\] Your temporary password is: (\S+)")
                .Select(m => m.Groups[1].Value).LastOrDefault();
        }

        public void Dispose()
        {
            Host.Dispose();
        }

        private static async Task EnsureServerAsync()
        {
            if (await AnswersAsync())
            {
                return;
            }
            if (!_serverStarted)
            {
                _serverStarted = true;
                var start = new ProcessStartInfo("bash", $"-c \"exec dotnet run --project '{Repo}/stubs/Server' -- --urls http://localhost:5080 > '{ServerLog}' 2>&1\"");
                // Left running after the tests, as a server started by hand: other runs may share it.
                Process.Start(start);
            }
            var watch = Stopwatch.StartNew();
            while (!await AnswersAsync())
            {
                if (watch.Elapsed > TimeSpan.FromMinutes(3))
                {
                    throw new InvalidOperationException("the stand-in server did not start; see " + ServerLog);
                }
                await Task.Delay(500);
            }
        }

        private static async Task<bool> AnswersAsync()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
                {
                    await client.GetAsync("http://localhost:5080/");
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string SourcePath([CallerFilePath] string path = null) => path;

        private sealed class Answers : TextReader
        {
            public ConcurrentQueue<string> Lines { get; } = new ConcurrentQueue<string>();

            public override string ReadLine() => Lines.TryDequeue(out var line) ? line : null;
        }

        private sealed class Recorder : StringWriter
        {
            public string Text
            {
                get { lock (this) return ToString(); }
            }

            public override void Write(char value)
            {
                lock (this) base.Write(value);
            }

            public override void Write(string value)
            {
                lock (this) base.Write(value);
            }

            public override void WriteLine(string value)
            {
                lock (this) base.WriteLine(value);
            }
        }
    }
}
