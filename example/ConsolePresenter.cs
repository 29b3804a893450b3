// The screen of the console start: stands in for the Android views and their presenter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Common;
using BriteRen.Common.ViewModels.Guns;

namespace BriteRen.Example
{
    public enum ViewKind
    {
        Activity,
        Fragment,
        Dialog
    }

    /// <summary>
    /// One shown view model and the kind of Droid view that shows it. The main screen also holds
    /// its pages, created as its pager creates them.
    /// </summary>
    public sealed class Screen
    {
        public Screen(IMvxViewModel viewModel, ViewKind kind)
        {
            ViewModel = viewModel;
            Kind = kind;
        }

        public IMvxViewModel ViewModel { get; }

        public ViewKind Kind { get; }

        public IMvxViewModel[] Tabs { get; internal set; }

        public int Tab { get; internal set; }

        /// <summary>
        /// The main screen's home tray is open over it.
        /// </summary>
        public bool TrayOpen { get; internal set; }
    }

    /// <summary>
    /// The screen: keeps the shown view models as Android keeps activities, fragments and dialogs,
    /// and calls the view lifecycle as those views do. Every change runs on the UI thread after
    /// the call that asked for it, as Android starts activities and commits fragments.
    /// </summary>
    public class ConsolePresenter : IMvxViewPresenter
    {
        // The main screen's pages and what each page's LoadData does (MainScreenActivity and the tab fragments).
        private static readonly (Type ViewModel, Func<IMvxViewModel, Task> LoadData)[] Pages =
        {
            (typeof(ShootsViewModel), vm => ((ShootsViewModel)vm).LoadShootEventsAsync()),
            (typeof(ExploreViewModel), vm => ((ExploreViewModel)vm).InitialLoad()),
            (typeof(GunsViewModel), vm => ((GunsViewModel)vm).Loading ? Task.CompletedTask : ((GunsViewModel)vm).LoadGunData()),
            (typeof(MoreViewModel), vm => ((MoreViewModel)vm).InitialLoad())
        };

        private static readonly Regex ViewClass = new Regex(@"class\s+\w+\s*:\s*(BaseAppCompatActivity|BaseFragment|BaseDialogFragment)<(\w+)>");
        private static readonly Regex HostAttribute = new Regex(@"\[\s*(?:[\w.]+\.)?Mvx(?:Dialog)?FragmentPresentation(?:Attribute)?\s*\([^\]]*?typeof\((\w+)\)");
        private static readonly Dictionary<string, (ViewKind Kind, string[] Hosts)> Views = ReadDroidViews();

        private readonly object _lock = new object();
        private readonly List<Screen> _stack = new List<Screen>();
        private readonly HashSet<IMvxViewModel> _loadingPages = new HashSet<IMvxViewModel>();
        private readonly UiThread _ui;
        private readonly ConsoleDevice _device;
        private int _changes;

        public ConsolePresenter(UiThread ui, ConsoleDevice device)
        {
            _ui = ui;
            _device = device;
        }

        /// <summary>
        /// Counts the changes of the screen.
        /// </summary>
        public int Changes => Volatile.Read(ref _changes);

        public IReadOnlyList<Screen> Stack
        {
            get { lock (_lock) return _stack.ToList(); }
        }

        public Screen Top
        {
            get { lock (_lock) return _stack.LastOrDefault(); }
        }

        public IMvxViewModel CurrentViewModel => Top?.ViewModel;

        /// <summary>
        /// The shown page when the main screen is on top.
        /// </summary>
        public IMvxViewModel CurrentTab
        {
            get
            {
                var top = Top;
                return top?.Tabs?[top.Tab];
            }
        }

        public void Show(IMvxViewModel viewModel)
        {
            _ui.Post(_ => Apply(() => Push(viewModel)), null);
        }

        /// <summary>
        /// Closing an activity's view model finishes the activity with its fragments.
        /// </summary>
        public void Close(IMvxViewModel viewModel)
        {
            _ui.Post(_ => Apply(() =>
            {
                var index = _stack.FindLastIndex(s => s.ViewModel == viewModel);
                if (index >= 0)
                {
                    var count = _stack[index].Kind == ViewKind.Activity ? FlowEnd(index) - index : 1;
                    _stack.RemoveRange(index, count);
                }
            }), null);
        }

        /// <summary>
        /// The flow to finish is taken now, as the activity current at the call is the one that
        /// finishes; it goes on the UI thread like the rest. As CustomPresenter, a dialog open on
        /// the top activity is the current flow.
        /// </summary>
        public void ChangePresentation(MvxPresentationHint hint)
        {
            List<Screen> finished;
            lock (_lock)
            {
                var activity = _stack.FindLastIndex(s => s.Kind == ViewKind.Activity);
                var from = hint is FinishMainFlowPresentationHint
                    ? _stack.FindLastIndex(s => s.Tabs != null)
                    : -1;
                if (from < 0 && (hint is FinishMainFlowPresentationHint || hint is FinishCurrentFlowPresentationHint))
                {
                    from = activity;
                }
                if (from < 0)
                {
                    _device.WriteLine($"[presenter] {hint.GetType().Name} changes nothing here");
                    return;
                }
                var dialog = _stack.FindLastIndex(s => s.Kind == ViewKind.Dialog);
                finished = hint is FinishCurrentFlowPresentationHint && dialog > activity
                    ? new List<Screen> { _stack[dialog] }
                    : _stack.Skip(from).ToList();
            }
            _ui.Post(_ => Apply(() => _stack.RemoveAll(finished.Contains)), null);
        }

        /// <summary>
        /// Shows page index of the main screen on top, as its tab layout does: the pager keeps the
        /// pages next to it, and the settled page loads its data.
        /// </summary>
        public void SelectTab(int index)
        {
            var main = Top;
            if (main?.Tabs == null || index < 0 || index >= Pages.Length)
            {
                _device.WriteLine("[presenter] tabs 1 to 4 are on the main screen only");
                return;
            }
            Apply(() =>
            {
                main.Tab = index;
                AttachTabs(main);
            });
            // Each page scroll also unsubscribes the Explore page's messages (MainScreenActivity).
            (main.Tabs[1] as ExploreViewModel)?.UnsubscribeMessages();
            LoadPage(main, index);
        }

        /// <summary>
        /// Opens the home tray of the main screen on top, as MainScreenActivity.OpenDrawer does:
        /// the tray loads its shoots each time it opens.
        /// </summary>
        public Task OpenTray()
        {
            var main = Top;
            if (main?.Tabs == null)
            {
                _device.WriteLine("[presenter] the tray is on the main screen only");
                return null;
            }
            if (main.TrayOpen)
            {
                return null;
            }
            main.TrayOpen = true;
            return ((MainScreenViewModel)main.ViewModel).LoadShootsForDrawer();
        }

        private void Push(IMvxViewModel viewModel)
        {
            var type = viewModel.GetType();
            if (!Views.TryGetValue(type.Name, out var view))
            {
                _device.WriteLine($"[presenter] no Droid view shows {type.Name}; shown as an activity");
                view = (ViewKind.Activity, new string[0]);
            }

            if (view.Kind != ViewKind.Activity)
            {
                // As MvvmCross does, a fragment or dialog whose host is not the current activity
                // first starts an activity of its first host.
                var activity = _stack.LastOrDefault(s => s.Kind == ViewKind.Activity);
                var hostType = view.Hosts.Length == 0 ? null : typeof(BaseViewModel).Assembly.GetTypes().FirstOrDefault(t => t.Name == view.Hosts[0]);
                if (hostType != null && (activity == null || !view.Hosts.Contains(activity.ViewModel.GetType().Name)))
                {
                    _stack.Add(new Screen(Create(hostType), ViewKind.Activity));
                }
            }

            var screen = new Screen(viewModel, view.Kind);
            if (viewModel is MainScreenViewModel main)
            {
                screen.Tabs = new IMvxViewModel[Pages.Length];
                AttachTabs(screen);
                main.NavigateToScreen += (sender, e) => _ui.Post(_ =>
                {
                    if (Top == screen)
                    {
                        SelectTab((int)e.NavigateTo);
                    }
                }, null);
            }
            _stack.Add(screen);

            if (screen.Tabs != null)
            {
                // MainScreenActivity opens the home tray at start (not opened from a push), and the
                // first page loads when the pager settles on it.
                _ui.Post(_ =>
                {
                    ((MainScreenViewModel)viewModel).HomeDrawerOpenCommand.Execute();
                    LoadPage(screen, screen.Tab);
                }, null);
            }
        }

        /// <summary>
        /// Runs a change and calls the lifecycle on the view models it hides, shows, creates and
        /// removes, in the order Android's views do.
        /// </summary>
        private void Apply(Action change)
        {
            List<IMvxViewModel> visibleBefore, allBefore;
            lock (_lock)
            {
                visibleBefore = Visible();
                allBefore = All();
                change();
            }
            var visibleAfter = Visible();
            var allAfter = All();
            var hidden = visibleBefore.Except(visibleAfter).Reverse().ToList();
            var shown = visibleAfter.Except(visibleBefore).ToList();

            foreach (var viewModel in hidden)
            {
                Call(viewModel, nameof(viewModel.ViewDisappearing), viewModel.ViewDisappearing);
            }
            foreach (var viewModel in allAfter.Except(allBefore))
            {
                AnswerEvents(viewModel);
                Call(viewModel, nameof(viewModel.ViewCreated), viewModel.ViewCreated);
            }
            foreach (var viewModel in shown)
            {
                Call(viewModel, nameof(viewModel.ViewAppearing), viewModel.ViewAppearing);
                OnResume(viewModel);
            }
            foreach (var viewModel in shown)
            {
                Call(viewModel, nameof(viewModel.ViewAppeared), viewModel.ViewAppeared);
            }
            foreach (var viewModel in hidden)
            {
                Call(viewModel, nameof(viewModel.ViewDisappeared), viewModel.ViewDisappeared);
            }
            foreach (var viewModel in allBefore.Except(allAfter).Reverse())
            {
                Call(viewModel, nameof(viewModel.ViewDestroy), () => viewModel.ViewDestroy(true));
            }
            Interlocked.Increment(ref _changes);
        }

        /// <summary>
        /// What the Droid views do with their view model on resume, besides the lifecycle.
        /// </summary>
        private void OnResume(IMvxViewModel viewModel)
        {
            if (_stack.Any(s => s.ViewModel == viewModel && s.Kind == ViewKind.Activity))
            {
                Call(viewModel, "InitializeAnalytics", () => Mvx.Resolve<IAnalyticsService>().InitializeAnalytics());
            }
            if (viewModel is ContactsViewModel contacts)
            {
                Watch(contacts.InitialLoad(), "ContactsViewModel.InitialLoad");
            }
            if (viewModel is LocationSelectionViewModel locations)
            {
                Watch(locations.InitialLoad(), "LocationSelectionViewModel.InitialLoad");
            }
        }

        /// <summary>
        /// What the Droid views do when their view model raises an event that moves a job on
        /// (ShootEventGalleryFragment and its preview, ChatFragment, UpdateUserDetailsFragment,
        /// ShootListOfGunsFragment, CalendarActivity).
        /// </summary>
        private void AnswerEvents(IMvxViewModel viewModel)
        {
            switch (viewModel)
            {
                case ShootEventGalleryViewModel gallery:
                    // The drop-down's closing animation ends by allowing a new image.
                    gallery.OnDropDownClose += (sender, e) => _ui.Post(_ => gallery.CanAddImage = true, null);
                    break;
                case ShootEventGalleryPreviewViewModel preview:
                    // The popup holds only the option that GetImageOptions picks, at that index.
                    preview.OnOptionsClicked += (sender, e) => ShowOptions(e.Title, new[] { e.Options.ElementAt((int)preview.GetImageOptions()) });
                    break;
                case ChatViewModel chat:
                    chat.OptionsPressed += (sender, e) => ShowOptions(e.Title, e.Options);
                    break;
                case UpdateUserDetailsViewModel details:
                    details.OptionsPressed += (sender, e) => ShowOptions(e.Title, e.Options);
                    break;
                case ShootListOfGunsViewModel guns:
                    // GunOptionsCustomDialog: chat, remove for the host only, cancel.
                    guns.ShowGunOptions += (sender, e) =>
                    {
                        var invite = (InviteOptions)sender;
                        var options = new Dictionary<string, Action> { { $"{StringResources.ChatWith}{invite.SelectedGun.FirstName}", () => guns.OpenChatCommand.Execute(invite.SelectedGun) } };
                        if (invite.UserInfo != null && (invite.UserInfo.Organiser || invite.UserInfo.Status == ShootInvitationStatus.Host))
                        {
                            options.Add(StringResources.UnfriendThisGun, () => guns.RemoveGunCommand.Execute(invite.SelectedGun));
                        }
                        options.Add(StringResources.Cancel, null);
                        ShowOptions(null, options);
                    };
                    break;
                case CalendarViewModel calendar:
                    // The month's slide ends by loading the new month's days.
                    calendar.ChangeMonth += (sender, e) => _ui.Post(_ => calendar.LoadCalendarForNewDateTime(), null);
                    break;
            }
        }

        /// <summary>
        /// A popup menu: one line with the numbered options, and the choice read from the next line.
        /// </summary>
        private void ShowOptions(string title, IEnumerable<KeyValuePair<string, Action>> options)
        {
            var list = options.ToList();
            _device.WriteLine($"[options] {(string.IsNullOrEmpty(title) ? string.Empty : title + ": ")}{string.Join("  ", list.Select((o, i) => $"[{i + 1}] {o.Key}"))}; a number picks, anything else cancels");
            if (int.TryParse(_device.ReadLine()?.Trim(), out var pick) && pick >= 1 && pick <= list.Count)
            {
                list[pick - 1].Value?.Invoke();
            }
        }

        /// <summary>
        /// The top activity, its top fragment (or the main screen's kept pages) and its dialogs.
        /// </summary>
        private List<IMvxViewModel> Visible()
        {
            var visible = new List<IMvxViewModel>();
            var activity = _stack.FindLastIndex(s => s.Kind == ViewKind.Activity);
            if (activity < 0)
            {
                return visible;
            }

            var flow = _stack.Skip(activity).ToList();
            visible.Add(flow[0].ViewModel);
            var fragment = flow.LastOrDefault(s => s.Kind == ViewKind.Fragment);
            if (fragment != null)
            {
                visible.Add(fragment.ViewModel);
            }
            else if (flow[0].Tabs != null)
            {
                visible.AddRange(Attached(flow[0]));
            }
            visible.AddRange(flow.Where(s => s.Kind == ViewKind.Dialog).Select(s => s.ViewModel));
            return visible;
        }

        private List<IMvxViewModel> All()
        {
            return _stack.SelectMany(s => new[] { s.ViewModel }.Concat(s.Tabs?.Where(t => t != null) ?? Enumerable.Empty<IMvxViewModel>())).ToList();
        }

        private static IEnumerable<IMvxViewModel> Attached(Screen main)
        {
            return main.Tabs.Where((tab, index) => tab != null && Math.Abs(index - main.Tab) <= 1);
        }

        /// <summary>
        /// The pager keeps one page on each side of the shown one (OffscreenPageLimit = 1).
        /// </summary>
        private void AttachTabs(Screen main)
        {
            for (var index = Math.Max(0, main.Tab - 1); index <= Math.Min(Pages.Length - 1, main.Tab + 1); index++)
            {
                main.Tabs[index] = main.Tabs[index] ?? Create(Pages[index].ViewModel);
            }
        }

        /// <summary>
        /// The tab fragments skip a load while one runs; the flag stays set when a load fails.
        /// </summary>
        private async void LoadPage(Screen main, int index)
        {
            var page = main.Tabs[index];
            if (page is GunsViewModel || _loadingPages.Add(page))
            {
                var load = Pages[index].LoadData(page);
                Watch(load, $"{page.GetType().Name}.LoadData");
                try
                {
                    await load;
                    _loadingPages.Remove(page);
                }
                catch (Exception)
                {
                    // Reported by Watch.
                }
            }
        }

        private int FlowEnd(int activity)
        {
            var next = _stack.FindIndex(activity + 1, s => s.Kind == ViewKind.Activity);
            return next < 0 ? _stack.Count : next;
        }

        /// <summary>
        /// A view model that a view makes itself (a host activity or a page), as MvvmCross loads
        /// it: built through the IoC, prepared, and its Initialize started.
        /// </summary>
        private IMvxViewModel Create(Type type)
        {
            Mvx.RegisterType(type, type);
            IMvxViewModel viewModel;
            try
            {
                viewModel = (IMvxViewModel)typeof(Mvx).GetMethod(nameof(Mvx.Resolve)).MakeGenericMethod(type).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            viewModel.Prepare();
            Watch(viewModel.Initialize(), $"{type.Name}.Initialize");
            return viewModel;
        }

        private void Call(IMvxViewModel viewModel, string name, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                _device.WriteLine($"[error] {viewModel.GetType().Name}.{name}: {ExampleHost.Describe(e)}");
            }
        }

        private void Watch(Task task, string name)
        {
            _ui.Track(task);
            task.ContinueWith(t => _device.WriteLine($"[error] {name}: {ExampleHost.Describe(t.Exception)}"),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Reads which Droid view shows each view model: activities, fragments with their host
        /// activities, and dialogs, from the views' classes and presentation attributes.
        /// </summary>
        private static Dictionary<string, (ViewKind, string[])> ReadDroidViews()
        {
            var views = new Dictionary<string, (ViewKind, string[])>();
            var assembly = typeof(ConsolePresenter).Assembly;
            foreach (var name in assembly.GetManifestResourceNames().Where(n => n.StartsWith("Droid/")))
            {
                string text;
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
                {
                    text = reader.ReadToEnd();
                }
                var start = 0;
                foreach (Match view in ViewClass.Matches(text))
                {
                    var attributes = text.Substring(start, view.Index - start);
                    start = view.Index + view.Length;
                    var kind = view.Groups[1].Value == "BaseAppCompatActivity" ? ViewKind.Activity
                        : view.Groups[1].Value == "BaseDialogFragment" ? ViewKind.Dialog
                        : ViewKind.Fragment;
                    views[view.Groups[2].Value] = (kind, HostAttribute.Matches(attributes).Select(m => m.Groups[1].Value).ToArray());
                }
            }
            return views;
        }
    }
}
