// The start here: does the host part of Android and Setup.cs for the console, and runs typed lines.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Metrics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.Platform;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using BriteRen.Common;
using BriteRen.Common.Database.Sqlite.Services;
using BriteRen.Common.Models;
using BriteRen.Common.Repositories;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.MainView;
using BriteRen.Droid.Services;
using Xamarin.Essentials;

namespace BriteRen.Example
{
    /// <summary>
    /// Does the host's part of the app (Android and Droid's Setup.cs): registers the platform
    /// services, creates App, starts it, and runs one typed line at a time against the screen.
    /// The app runs on its own UI thread; MvvmCross' IoC is static, so one host runs at a time.
    /// </summary>
    public class ExampleHost : IDisposable
    {
        /// <summary>
        /// Milliseconds used by SettleAsync: the UI thread and HTTP must both stay still for Quiet
        /// before a line counts as settled. While UI work is still pending, the UI thread needs
        /// PendingQuiet instead. Limit caps the whole wait across both of SettleAsync's loops, so a
        /// stuck app still hands control back after 30 s.
        /// </summary>
        private const int Quiet = 150;
        private const int PendingQuiet = 2000;
        private const int Limit = 30000;
        /// <summary>
        /// A dotted property path where each name may carry one index. For example, "Items[2].Name"
        /// and "Title" match, but "Items[x]" and "a b" do not. Segment splits one part, so that
        /// group 1 is the name and group 2 the optional index.
        /// </summary>
        private static readonly Regex PathPattern = new Regex(@"^\w+(\[\d+\])?(\.\w+(\[\d+\])?)*$");
        private static readonly Regex Segment = new Regex(@"^(\w+)(?:\[(\d+)\])?$");

        /// <summary>
        /// Set by StartAsync and null before it runs.
        /// </summary>
        public ConsoleDevice Device { get; private set; }

        public UiThread Ui { get; private set; }

        public ConsolePresenter Presenter { get; private set; }

        public ConsoleUserInteractionService UserInteraction { get; private set; }

        /// <summary>
        /// BRITEREN_HOME, else a folder under the user's local app data.
        /// </summary>
        public static string DefaultHome()
        {
            // An empty value counts as unset, the same as a missing one.
            var home = Environment.GetEnvironmentVariable("BRITEREN_HOME");
            return string.IsNullOrEmpty(home)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BriteRen")
                : home;
        }

        /// <summary>
        /// Starts the app in the given app folder and returns when its first screen has settled.
        /// </summary>
        public async Task StartAsync(string home, TextReader input, TextWriter output, bool echo = false)
        {
            // Made absolute so that every folder built from it in Setup, and the preferences
            // variable, name the same place whatever the current directory is.
            home = Path.GetFullPath(home);
            Directory.CreateDirectory(home);
            // A value already in the environment is kept; only an unset or empty one is pointed at
            // the home folder.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("BRITEREN_PREFERENCES_DIR")))
            {
                Environment.SetEnvironmentVariable("BRITEREN_PREFERENCES_DIR", home);
            }
            // Started before the app so that requests made while it starts up are counted too;
            // later calls return at once.
            HttpActivity.Start();

            // Built in this order because the UI thread's error handler writes to Device, and the
            // presenter needs both the UI thread and Device.
            Device = new ConsoleDevice(home, input, output, echo);
            Ui = new UiThread(e => Device.WriteLine($"[error] {Describe(e)}"));
            Presenter = new ConsolePresenter(Ui, Device);
            var changes = Presenter.Changes;
            // Setup runs on the UI thread so the app's awaits resume there. An exception it throws
            // comes back through the awaited task and ends StartAsync.
            await Ui.Invoke(() => Setup(home));
            // With no command, SettleAsync only waits for the UI thread and HTTP to go quiet.
            await SettleAsync(null, changes);
            // A null set of changes makes Print write the whole screen.
            await Ui.Invoke(() => Print(null));
        }

        /// <summary>
        /// Runs one line as typed and prints the screen (or what changed on it). False when the
        /// line quits or no screen is left.
        /// </summary>
        public async Task<bool> ExecuteAsync(string line)
        {
            // The quit words are matched exactly after trimming, so "Quit" is not one of them. A
            // blank line does nothing and keeps the session going.
            line = line.Trim();
            if (line == "quit" || line == "exit")
            {
                return false;
            }
            if (line.Length == 0)
            {
                return true;
            }

            // The change count and the (view model, tab, tray) triple are taken before the line
            // runs. Afterwards they show whether it moved to another screen.
            var changes = Presenter.Changes;
            var screen = (Presenter.CurrentViewModel, Presenter.CurrentTab, Tray());
            var changed = new HashSet<string>();
            // Collects the names of properties raised while the line settles. The lock is needed
            // because PropertyChanged may be raised from any thread, and Print reads the same set
            // under the same lock.
            PropertyChangedEventHandler onChanged = (sender, e) =>
            {
                lock (changed)
                {
                    changed.Add(e.PropertyName);
                }
            };
            // Only the view models on screen before the line runs are watched. A screen reached by
            // the line is printed in full anyway.
            var watched = await Ui.Invoke(() => Shown().OfType<INotifyPropertyChanged>().ToList());
            watched.ForEach(w => w.PropertyChanged += onChanged);

            Task command = null;
            try
            {
                // The returned task is the command's own task, or null. A fault that comes after
                // settling is still reported through the continuation, with the line that caused
                // it.
                command = await Ui.Invoke(() => Run(line));
                command?.ContinueWith(t => Device.WriteLine($"[error] {line}: {Describe(t.Exception)}"), TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                Device.WriteLine($"[error] {Describe(e)}");
            }
            await SettleAsync(command, changes);
            // Handlers are removed only after settling, so changes raised while the app went quiet
            // are included.
            watched.ForEach(w => w.PropertyChanged -= onChanged);

            if (Presenter.Top == null)
            {
                Device.WriteLine("(no screen left: the app has closed)");
                return false;
            }
            // Tuple inequality compares each item by Equals. For example, "tab 2" changes
            // CurrentTab and gets a full print, while "Name = Ann" leaves the triple alone and
            // prints only what changed.
            var full = line == "show" || screen != (Presenter.CurrentViewModel, Presenter.CurrentTab, Tray());
            await Ui.Invoke(() => Print(full ? null : changed));
            return true;
        }

        public void Dispose()
        {
            Ui?.Dispose();
        }

        public static string Describe(Exception e)
        {
            // Strips wrappers such as the AggregateException of a faulted task, or the
            // TargetInvocationException from the reflective ExecuteAsync call in Run, so the real
            // cause is named. Any non-empty BRITEREN_TRACE prints the full exception with its
            // stack.
            while ((e is AggregateException || e is TargetInvocationException) && e.InnerException != null)
            {
                e = e.InnerException;
            }
            return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("BRITEREN_TRACE"))
                ? $"{e.GetType().Name}: {e.Message}"
                : e.ToString();
        }

        /// <summary>
        /// What Setup.cs registers, in its order, with the console's services; then App and its
        /// start.
        /// </summary>
        private void Setup(string home)
        {
            MvxHostSetup.Initialize(Presenter);
            // Registered under its own type, ConsoleDevice.
            Mvx.RegisterSingleton(Device);

            // RegisterServiceSingletons
            UserInteraction = new ConsoleUserInteractionService(Device);
            Mvx.RegisterSingleton<IUserInteractionService>(UserInteraction);
            // Three folders under home, each named StringResources.AppFolder: one directly in
            // home, one under Pictures, one under Movies.
            Mvx.RegisterSingleton<IPlatformService>(new ConsolePlatformService(Device,
                Path.Combine(home, StringResources.AppFolder),
                Path.Combine(home, "Pictures", StringResources.AppFolder),
                Path.Combine(home, "Movies", StringResources.AppFolder)));

            // InitializeDataContext
            var dataContext = new SqliteDataContext($"{StringResources.AppFolder}.db");
            // Initialized before it is registered, and shared by the five repositories below.
            dataContext.Initialize(Path.Combine(home, SqliteDataContext.DatabaseName));
            Mvx.RegisterSingleton<ISqliteDataContext>(dataContext);

            // RegisterStorageService
            Mvx.RegisterSingleton<IDataEncryptionService>(new ConsoleDataEncryptionService(Path.Combine(home, "TokenKey.bin")));
            Mvx.RegisterSingleton<IDatabaseRepository<SecureData>>(new SqliteRepository<SecureData>(dataContext));
            Mvx.RegisterSingleton<IDatabaseRepository<NotificationData>>(new SqliteRepository<NotificationData>(dataContext));
            Mvx.RegisterSingleton<IDatabaseRepository<EventData>>(new SqliteRepository<EventData>(dataContext));
            Mvx.RegisterSingleton<IDatabaseRepository<ImageData>>(new SqliteRepository<ImageData>(dataContext));
            Mvx.RegisterSingleton<IDatabaseRepository<LocationData>>(new SqliteRepository<LocationData>(dataContext));
            // The container constructs these now. Whatever they take from it has to be registered
            // above them.
            Mvx.ConstructAndRegisterSingleton<ISecureDatabaseService, SecureDatabaseService>();
            Mvx.ConstructAndRegisterSingleton<INotificationDataBaseService, NotificationDataBaseService>();
            Mvx.ConstructAndRegisterSingleton<ISecureStorageService, SecureStorageService>();

            // RegisterTypes
            Mvx.RegisterType<IMapService, ConsoleMapService>();
            Mvx.RegisterType<IContactService, ConsoleContactService>();
            Mvx.RegisterType<ICalendarService, ConsoleCalendarService>();

            // IMvxAppStart is resolved only after App has been created. The first screen its Start
            // shows is what StartAsync waits for.
            new App();
            Mvx.Resolve<IMvxAppStart>().Start();
        }

        /// <summary>
        /// Waits for the command's end or a change of screen, whichever comes first, then for the
        /// app to go quiet: nothing queued on the UI thread, no HTTP request open.
        /// </summary>
        private async Task SettleAsync(Task command, int changes)
        {
            // TickCount64 is a monotonic millisecond count, so late turns true 30000 ms after this
            // call, whichever loop is running.
            var start = Environment.TickCount64;
            Func<bool> late = () => Environment.TickCount64 - start > Limit;
            // Stops when the command finishes, when the presenter's change count moves (a
            // navigation), or at the limit. A command that navigates and then keeps awaiting does
            // not hold the prompt.
            while (command != null && !command.IsCompleted && Presenter.Changes == changes && !late())
            {
                await Task.Delay(10);
            }
            // Both must be quiet at the same time. For example, if UI work last ran at t=1000 with
            // nothing pending and no HTTP activity, this ends at t=1150. If an async void or
            // tracked task is still pending, it ends at t=3000.
            while (!(Ui.IsIdle(Quiet, PendingQuiet) && HttpActivity.IsIdle(Quiet)) && !late())
            {
                await Task.Delay(10);
            }
        }

        /// <summary>
        /// Runs on the UI thread; returns the command's task when the line runs a command.
        /// </summary>
        private Task Run(string line)
        {
            // Checked in this order: fixed words, network and push, tab, assignment, then command.
            // So "tab 2" never looks up a command named tab.
            if (line == "show")
            {
                return null;
            }
            if (line == "back")
            {
                return Back();
            }
            if (line == "tray")
            {
                return Presenter.OpenTray();
            }
            // The device's part: its network going off or on, and a push's deep link, as
            // CustomDeepLinkAction hands it on.
            if (line == "network off" || line == "network on")
            {
                // Any other "network ..." line falls through and is looked up as a command named
                // network.
                Connectivity.SetNetworkAccess(line == "network on" ? NetworkAccess.Internet : NetworkAccess.None);
                return null;
            }
            if (line.StartsWith("push "))
            {
                // Everything after "push ", trimmed, is handed on as the payload.
                Mvx.Resolve<IPushNotificationService>().ReceivedPushNotification(line.Substring(5).Trim());
                return null;
            }
            if (line.StartsWith("tab "))
            {
                // A number is taken 1-based: "tab 2" selects index 1. Otherwise the text is
                // matched case-insensitively against the main screen's titles. No match, or a
                // screen that is not the main screen, passes -1.
                var tab = line.Substring(4).Trim();
                var titles = (Presenter.CurrentViewModel as MainScreenViewModel)?.ScreenSelectedToTitle;
                Presenter.SelectTab(int.TryParse(tab, out var number) ? number - 1
                    : titles?.ToList().FindIndex(t => string.Equals(t, tab, StringComparison.OrdinalIgnoreCase)) ?? -1);
                return null;
            }

            // An assignment needs an '=' after at least one character and a property path to its
            // left. "Name = Ann" sets Name, but "search a=b" goes on as the command search with
            // argument "a=b".
            var equals = line.IndexOf('=');
            if (equals > 0 && PathPattern.IsMatch(line.Substring(0, equals).Trim()))
            {
                var path = line.Substring(0, equals).Trim();
                // Resolve gives the owner and property of the last segment. A path ending in an
                // index such as "Items[2]" clears both, so it is reported as not settable, and so
                // is a setter that is not public.
                Resolve(path, out var owner, out var property);
                if (property?.SetMethod == null || !property.SetMethod.IsPublic)
                {
                    throw new InvalidOperationException($"{path} cannot be set");
                }
                // The right side is parsed to the property's declared type, so "Count = 3" on an
                // int property stores 3.
                property.SetValue(owner, Parse(line.Substring(equals + 1).Trim(), property.PropertyType));
                return null;
            }

            var space = line.IndexOf(' ');
            // The first word names the command; the rest, trimmed, is its single argument. A
            // command typed alone gets a null parameter.
            var name = space < 0 ? line : line.Substring(0, space);
            var argument = space < 0 ? null : line.Substring(space + 1).Trim();
            // Resolve returns the property's value, and that value must be an ICommand. Its owner
            // is kept to recognise the tray.
            if (!(Resolve(name, out var commandOwner, out _) is ICommand command))
            {
                throw new InvalidOperationException($"{name} is not a command");
            }
            if (commandOwner is HomeDrawerViewModel)
            {
                Presenter.Top.TrayOpen = false; // the tray's buttons close it
            }
            // IMvxCommand<T> supplies T, so the argument can be parsed or looked up as that type.
            // Without it, the argument is resolved as a path or kept as a string.
            var interfaces = command.GetType().GetInterfaces().Where(i => i.IsGenericType).ToList();
            var parameterType = interfaces.FirstOrDefault(i => i.GetGenericTypeDefinition() == typeof(IMvxCommand<>))?.GetGenericArguments()[0];
            var parameter = argument == null ? null : Argument(argument, parameterType);
            // A false CanExecute only prints a note and is not an error.
            if (!command.CanExecute(parameter))
            {
                Device.WriteLine($"[{name} cannot execute now]");
                return null;
            }
            // Async commands hand back their task so SettleAsync waits for it. A synchronous
            // command returns null, and settling then waits only for quiet.
            if (command is IMvxAsyncCommand asyncCommand)
            {
                return asyncCommand.ExecuteAsync(parameter);
            }
            // T is known only at run time, so ExecuteAsync is called through reflection. Its
            // exceptions arrive wrapped in TargetInvocationException, which Describe removes.
            var typedAsync = interfaces.FirstOrDefault(i => i.GetGenericTypeDefinition() == typeof(IMvxAsyncCommand<>));
            if (typedAsync != null)
            {
                return (Task)typedAsync.GetMethod("ExecuteAsync").Invoke(command, new[] { parameter });
            }
            command.Execute(parameter);
            return null;
        }

        /// <summary>
        /// As BaseAppCompatActivity.OnBackPressed: the shown view model's own OnGoBackAsync; an
        /// activity whose last fragment closed closes with it.
        /// </summary>
        private async Task Back()
        {
            // A copy of the stack from before the close. It is compared against the live
            // Presenter.Stack once the close has been applied.
            var stack = Presenter.Stack.ToList();
            var top = stack.Last();
            // An open tray takes the back press and nothing is closed.
            if (top.TrayOpen)
            {
                top.TrayOpen = false;
                return;
            }
            var navigation = Mvx.Resolve<IMvxNavigationService>();
            // A view model implementing IBaseViewModel decides its own back. Any other view model
            // is closed through the navigation service.
            await (top.ViewModel is IBaseViewModel viewModel ? viewModel.OnGoBackAsync() : navigation.Close(top.ViewModel));
            // The presenter applies a close on this UI thread after the call that asked for it.
            await Task.Yield();
            // The activity closes too only when the top was a fragment, the nearest activity below
            // it has no tabs, the top has left the stack, and it was that activity's only
            // fragment. For example, with [Main, Detail activity, Page fragment], Back closes Page
            // and then Detail. If Detail held two fragments, only Page would close.
            var activity = stack.FindLastIndex(s => s.Kind == ViewKind.Activity);
            if (top.Kind == ViewKind.Fragment && activity >= 0 && stack[activity].Tabs == null && !Presenter.Stack.Contains(top)
                && stack.Skip(activity + 1).Count(s => s.Kind == ViewKind.Fragment) == 1)
            {
                await navigation.Close(stack[activity].ViewModel);
            }
        }

        /// <summary>
        /// The view models on the screen: the open tray or the shown page of the main screen
        /// first, then the top.
        /// </summary>
        private List<object> Shown()
        {
            // Order matters because Resolve takes the first view model that has the property. The
            // tray's or page's property shadows one of the same name on the top view model.
            return new object[] { Tray() ?? Presenter.CurrentTab, Presenter.CurrentViewModel }.Where(v => v != null).ToList();
        }

        private HomeDrawerViewModel Tray()
        {
            // TrayOpen is taken to mean the top is the main screen; any other view model there
            // makes the cast throw.
            return Presenter.Top?.TrayOpen == true ? ((MainScreenViewModel)Presenter.Top.ViewModel).HomeDrawer : null;
        }

        private object Resolve(string path, out object owner, out PropertyInfo property)
        {
            // For example, "Items[2].Name" first picks the shown view model that has Items. It
            // then steps to the list, takes element 2 (clearing owner and property), and reads
            // Name from that element. It returns the name, with the element as owner and Name as
            // the property.
            var segments = path.Split('.').Select(s => Segment.Match(s)).ToList();
            if (segments.Any(s => !s.Success))
            {
                throw new FormatException($"{path} is not a property path");
            }
            object current = Shown().FirstOrDefault(v => Property(v, segments[0].Groups[1].Value) != null);
            if (current == null)
            {
                throw new InvalidOperationException($"{segments[0].Groups[1].Value} is not on the screen");
            }

            owner = null;
            property = null;
            foreach (var segment in segments)
            {
                owner = current;
                property = Property(current, segment.Groups[1].Value)
                    ?? throw new InvalidOperationException($"{current.GetType().Name} has no {segment.Groups[1].Value}");
                current = property.GetValue(current);
                if (segment.Groups[2].Success)
                {
                    // The pattern allows only digits, so the index is never negative. An index
                    // past the end reports the real count.
                    var index = int.Parse(segment.Groups[2].Value, CultureInfo.InvariantCulture);
                    var items = (current as IEnumerable)?.Cast<object>().ToList()
                        ?? throw new InvalidOperationException($"{segment.Groups[1].Value} is not a collection");
                    if (index >= items.Count)
                    {
                        throw new InvalidOperationException($"{segment.Groups[1].Value} has {items.Count} items");
                    }
                    current = items[index];
                    owner = null;
                    property = null;
                }
            }
            return current;
        }

        /// <summary>
        /// A command's argument: an element or property of the screen (Items[2]), else a literal.
        /// </summary>
        private object Argument(string text, Type type)
        {
            // A path is tried first, so "open Items[2]" passes the element itself. "search foo"
            // also matches the pattern, but Resolve throws because foo is not on screen, and "foo"
            // is then parsed as a literal. A resolved value of the wrong type also falls back to
            // parsing.
            if (PathPattern.IsMatch(text))
            {
                try
                {
                    var value = Resolve(text, out _, out _);
                    if (type == null || value == null || type.IsInstanceOfType(value))
                    {
                        return value;
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
            return Parse(text, type ?? typeof(string));
        }

        private static PropertyInfo Property(object owner, string name)
        {
            // The match is exact and case-sensitive; indexers are skipped.
            return owner.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
        }

        private static object Parse(string text, Type type)
        {
            // A Nullable<T> is parsed as T. Quotes are stripped first, so "\"null\"" gives the
            // string null, while a bare null gives null only for reference and nullable types. For
            // a plain int, null goes on to the conversion and fails there.
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                text = text.Substring(1, text.Length - 2);
            }
            else if (text == "null" && (!type.IsValueType || target != type))
            {
                return null;
            }

            var culture = CultureInfo.InvariantCulture;
            // A parameter of type object gets the raw text.
            if (target == typeof(string) || target == typeof(object))
            {
                return text;
            }
            if (target.IsEnum)
            {
                // Enum names are matched case-insensitively.
                return Enum.Parse(target, text, true);
            }
            if (target == typeof(DateTime))
            {
                return DateTime.Parse(text, culture, DateTimeStyles.AssumeLocal);
            }
            if (typeof(IConvertible).IsAssignableFrom(target))
            {
                // Invariant culture, so "1.5" is one and a half whatever the machine's locale.
                return Convert.ChangeType(text, target, culture);
            }
            throw new FormatException($"a {target.Name} cannot be typed; name one on the screen, e.g. Items[2]");
        }

        /// <summary>
        /// Prints the whole screen, or only the changed properties when given.
        /// </summary>
        private void Print(HashSet<string> changed)
        {
            // The app has no screen left, so there is nothing to print.
            var top = Presenter.Top;
            if (top == null)
            {
                return;
            }
            var tab = Presenter.CurrentTab;
            var text = new StringBuilder();
            // The loader flag is kept by the console's user-interaction service, which is set up
            // in Setup.
            var loading = UserInteraction.LoaderShown ? "  (loader shown)" : string.Empty;
            if (changed != null)
            {
                text.AppendLine($"== {top.ViewModel.GetType().Name}{loading}");
                // Locks the same set that ExecuteAsync's property handler adds to.
                lock (changed)
                {
                    foreach (var viewModel in Shown())
                    {
                        // Names are matched on every shown view model. A changed name that both
                        // the page and the top view model have is printed for each.
                        foreach (var property in Properties(viewModel).Where(p => changed.Contains(p.Name) && !typeof(ICommand).IsAssignableFrom(p.PropertyType)))
                        {
                            AppendProperty(text, viewModel, property);
                        }
                    }
                }
                Device.WriteLine(text.ToString().TrimEnd());
                return;
            }

            text.Append($"== {top.ViewModel.GetType().Name}   [{string.Join(" > ", Presenter.Stack.Select(s => s.ViewModel.GetType().Name))}]{loading}");
            var titles = (top.ViewModel as MainScreenViewModel)?.ScreenSelectedToTitle;
            if (titles != null)
            {
                // Tab numbers are 1-based and the current one is starred. For example, titles Home
                // and Map with Tab 1 give " tabs: 1 Home 2 Map*".
                text.Append("   tabs:" + string.Concat(titles.Select((t, i) => $" {i + 1} {t}{(i == top.Tab ? "*" : string.Empty)}")));
            }
            text.AppendLine();
            AppendMembers(text, top.ViewModel);
            // An open tray is printed in place of the current tab's page.
            if (Tray() != null)
            {
                text.AppendLine("-- tray: HomeDrawerViewModel (back closes it)");
                AppendMembers(text, Tray());
            }
            else if (tab != null)
            {
                text.AppendLine($"-- tab {top.Tab + 1} {titles?[top.Tab]}: {tab.GetType().Name}");
                AppendMembers(text, tab);
            }
            Device.WriteLine(text.ToString().TrimEnd());
        }

        private static IEnumerable<PropertyInfo> Properties(object owner)
        {
            // Lists public, readable, non-indexed properties, leaving out CloseCompletionSource
            // and delegate-typed ones. Grouping by name keeps one entry per name, so a property
            // redeclared with new appears once.
            return owner.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.GetMethod != null && p.GetMethod.IsPublic
                    && p.Name != nameof(IMvxViewModelResult<bool>.CloseCompletionSource) && !typeof(Delegate).IsAssignableFrom(p.PropertyType))
                .GroupBy(p => p.Name)
                .Select(g => g.First());
        }

        private static void AppendMembers(StringBuilder text, object viewModel)
        {
            // Commands are collected and listed together, sorted, after the values.
            var commands = new List<string>();
            foreach (var property in Properties(viewModel))
            {
                if (typeof(ICommand).IsAssignableFrom(property.PropertyType))
                {
                    commands.Add(property.Name);
                }
                else
                {
                    AppendProperty(text, viewModel, property);
                }
            }
            text.AppendLine("  commands: " + string.Join(", ", commands.OrderBy(c => c)));
        }

        private static void AppendProperty(StringBuilder text, object owner, PropertyInfo property)
        {
            try
            {
                // A getter that throws shows its error in place of a value instead of ending the
                // print. Strings are printed as values, not as collections.
                var value = property.GetValue(owner);
                if (value is IEnumerable items && !(value is string))
                {
                    var list = items.Cast<object>().ToList();
                    text.AppendLine($"  {property.Name} ({list.Count})");
                    // At most 20 elements are listed; the rest are counted.
                    for (var i = 0; i < Math.Min(list.Count, 20); i++)
                    {
                        text.AppendLine($"    [{i}] {Short(list[i], false)}");
                    }
                    if (list.Count > 20)
                    {
                        text.AppendLine($"    ... {list.Count - 20} more");
                    }
                    return;
                }
                text.AppendLine($"  {property.Name} = {Short(value, false)}");
            }
            catch (Exception e)
            {
                text.AppendLine($"  {property.Name} = <{Describe(e)}>");
            }
        }

        /// <summary>
        /// A value's short text: simple values as typed, an object by its own ToString or by its
        /// first few filled simple properties.
        /// </summary>
        private static string Short(object value, bool nested)
        {
            switch (value)
            {
                case null:
                    return "null";
                case string s:
                    // Longer strings are cut to 77 characters plus "...", so the quoted text is at
                    // most 80.
                    return "\"" + (s.Length > 80 ? s.Substring(0, 77) + "..." : s) + "\"";
                case bool b:
                    return b ? "true" : "false";
                case DateTime d:
                    return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                // Enum comes before IFormattable, and string before IEnumerable, because each
                // later type also matches the earlier value.
                case Enum e:
                    return e.ToString();
                case IFormattable f:
                    return f.ToString(null, CultureInfo.InvariantCulture);
                case ICommand _:
                    return "(command)";
                case IEnumerable e:
                    return $"({e.Cast<object>().Count()} items)";
            }

            var type = value.GetType();
            // A type that overrides ToString speaks for itself. Object's and ValueType's versions
            // print only a type name, so they are skipped.
            var declaring = type.GetMethod(nameof(ToString), Type.EmptyTypes).DeclaringType;
            if (declaring != typeof(object) && declaring != typeof(ValueType))
            {
                return value.ToString();
            }
            // Nested values print only their type name, which stops the recursion at one level.
            if (nested)
            {
                return type.Name;
            }
            // Up to four simple properties holding something other than their default are shown,
            // such as "Item { Name=\"Ann\", Age=30 }". Empty strings, null, zero, false and an
            // enum's zero value are left out; the default is created from the value's own type.
            var parts = Properties(value)
                .Where(p => p.PropertyType == typeof(string) || p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(DateTime))
                .Select(p => (p.Name, Value: Try(() => p.GetValue(value))))
                .Where(p => p.Value is string s ? s.Length > 0 : p.Value != null && !p.Value.Equals(Activator.CreateInstance(p.Value.GetType())))
                .Take(4)
                .Select(p => $"{p.Name}={Short(p.Value, true)}");
            return $"{type.Name} {{ {string.Join(", ", parts)} }}";
        }

        private static object Try(Func<object> get)
        {
            // A getter that throws counts as null and is then left out as empty.
            try
            {
                return get();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The app's main thread, as Android's main looper: one queue of work, run in order. Counts
    /// what is pending so the host knows when the app has gone quiet.
    /// </summary>
    public sealed class UiThread : SynchronizationContext, IDisposable
    {
        /// <summary>
        /// _queued counts callbacks that have been added but not yet run. _pending counts async
        /// void operations and tracked tasks. _lastWork is the tick when a callback last finished;
        /// starting it at construction makes a new thread count as busy for the first quiet period.
        /// </summary>
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private readonly Action<Exception> _onError;
        private readonly Thread _thread;
        private int _queued;
        private int _pending;
        private long _lastWork = Environment.TickCount64;

        public UiThread(Action<Exception> onError)
        {
            _onError = onError;
            // A background thread, so it never keeps the process alive.
            _thread = new Thread(Run) { IsBackground = true, Name = "BriteRen UI" };
            _thread.Start();
        }

        /// <summary>
        /// Work posted after the thread has ended (an await of a closed app finishing late) is
        /// dropped, as a finished Android looper drops it.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            // Counted before the add, so IsIdle never sees zero while an item waits. After Dispose
            // the add throws, and the count is taken back.
            Interlocked.Increment(ref _queued);
            try
            {
                _queue.Add((d, state));
            }
            catch (InvalidOperationException) when (_queue.IsAddingCompleted)
            {
                Interlocked.Decrement(ref _queued);
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>
        /// Async void methods started on this thread count as pending until they end.
        /// </summary>
        public override void OperationStarted()
        {
            Interlocked.Increment(ref _pending);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _pending);
        }

        /// <summary>
        /// Counts a task as pending until it ends.
        /// </summary>
        public void Track(Task task)
        {
            Interlocked.Increment(ref _pending);
            // TaskScheduler.Default runs the decrement on the thread pool, not through this queue,
            // so it is neither counted as UI work nor dropped after Dispose.
            task.ContinueWith(_ => Interlocked.Decrement(ref _pending), TaskScheduler.Default);
        }

        /// <summary>
        /// Nothing queued and nothing run for the quiet time; longer while something is pending.
        /// </summary>
        public bool IsIdle(int quiet, int pendingQuiet)
        {
            // For example, with quiet 150 and nothing pending, a callback that ended at t=1000
            // gives idle from t=1150. With anything pending, idle comes only from t=3000 with
            // pendingQuiet 2000.
            var idleFor = Environment.TickCount64 - Volatile.Read(ref _lastWork);
            return Volatile.Read(ref _queued) == 0 && idleFor >= (Volatile.Read(ref _pending) > 0 ? pendingQuiet : quiet);
        }

        public Task Invoke(Action work)
        {
            return Invoke(() =>
            {
                work();
                return true;
            });
        }

        public Task<T> Invoke<T>(Func<T> work)
        {
            // Continuations run asynchronously, so host code awaiting this task never resumes on
            // the UI thread inside the callback. Exceptions from work go into the task, not to the
            // error handler.
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(_ =>
            {
                try
                {
                    done.SetResult(work());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            return done.Task;
        }

        public void Dispose()
        {
            // Run's loop ends once the items already queued have run; later posts are dropped.
            _queue.CompleteAdding();
        }

        private void Run()
        {
            // Awaits inside callbacks capture this context and resume on this thread through Post.
            SetSynchronizationContext(this);
            foreach (var (callback, state) in _queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                }
                catch (Exception e)
                {
                    // Exceptions from posted work, such as async void continuations, are reported
                    // and the loop goes on.
                    _onError(e);
                }
                // The end time is written first, and then the item's count is released.
                Volatile.Write(ref _lastWork, Environment.TickCount64);
                Interlocked.Decrement(ref _queued);
            }
        }
    }

    /// <summary>
    /// Counts the open HTTP requests of the process from the runtime's own metrics.
    /// </summary>
    internal static class HttpActivity
    {
        /// <summary>
        /// _active adds up the measurements of the active-requests counter. _last is the tick of
        /// its last change; at zero, before any request, the process counts as quiet.
        /// </summary>
        private static int _active;
        private static long _last;
        private static MeterListener _listener;

        public static void Start()
        {
            // Only the first call installs a listener, so each process has one listener whatever
            // the number of hosts.
            if (Interlocked.CompareExchange(ref _listener, new MeterListener(), null) != null)
            {
                return;
            }
            _listener.InstrumentPublished = (instrument, listener) =>
            {
                // Only the runtime's http.client.active_requests up-down counter is followed. It
                // reports +1 as a request starts and -1 as it ends.
                if (instrument.Meter.Name == "System.Net.Http" && instrument.Name == "http.client.active_requests")
                {
                    listener.EnableMeasurementEvents(instrument);
                }
            };
            _listener.SetMeasurementEventCallback<long>((instrument, value, tags, state) =>
            {
                Interlocked.Add(ref _active, (int)value);
                Volatile.Write(ref _last, Environment.TickCount64);
            });
            _listener.Start();
        }

        public static bool IsIdle(int quiet)
        {
            // Idle when no request is open and none has started or ended for the quiet time.
            return Volatile.Read(ref _active) <= 0 && Environment.TickCount64 - Volatile.Read(ref _last) >= quiet;
        }
    }
}
