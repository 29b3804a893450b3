/*
 * Shows and edits the notes of one event. Prepare stores the event id, the note collection and the
 * user's Gun. Each time the view appears, the signed-in user's own note is pulled out of that
 * collection and the remaining notes become NoteItemViewModel items. The commands switch an edit
 * mode on and off. Saving sends the note to the shoot service when online, or stores it through
 * the offline caching service when offline, using a connectivity flag kept current while the view
 * is visible. On close, a non-blank own note is published as a NotesMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Services;

namespace BriteRen.Common.ViewModels
{
    public class EventNoteViewModel : BaseListViewModel<NoteItemViewModel, EventNoteViewModel.Parameter>
    {
        private readonly IMvxMessenger _messenger;
        private readonly IAuthenticationService _authenticationService;
        private readonly IShootService _shootService;
        private readonly IConnectivityService _connectivityService;
        private readonly IOfflineCachingService _offlineCachingService;

        private string _eventId;
        /// <summary>
        /// The same collection object the Parameter carried; BuildNoteItems removes the user's note
        /// from it, so the caller's collection changes too.
        /// </summary>
        private ICollection<Note> _notes;
        private Gun _userGun;
        private Note _userNote;
        /// <summary>
        /// True while the note editor is open.
        /// </summary>
        private bool _editNote;
        /// <summary>
        /// Holds the quoted display text while not editing and the raw editable text while editing.
        /// </summary>
        private string _noteMessage;
        /// <summary>
        /// Starts true until ViewAppearing reads the connectivity service.
        /// </summary>
        private bool _isConnectedtoInternet = true;

        public Gun UserGun
        {
            get { return _userGun; }
            set
            {
                // UserName and UserAvatar are computed from UserGun, so their bindings are
                // refreshed here.
                SetProperty(ref _userGun, value);
                RaisePropertyChanged(() => UserName);
                RaisePropertyChanged(() => UserAvatar);
            }
        }

        public Note UserNote
        {
            get { return _userNote; }
            set
            {
                // HasUserNote and EditButtonText are computed from the note, so they are raised
                // with it.
                SetProperty(ref _userNote, value);
                RaisePropertyChanged(() => HasUserNote);
                RaisePropertyChanged(() => EditButtonText);
            }
        }

        public bool EditNote
        {
            get
            {
                return _editNote;
            }
            set
            {
                SetProperty(ref _editNote, value);
            }
        }

        public string NoteMessage
        {
            get
            {
                return _noteMessage;
            }
            set
            {
                SetProperty(ref _noteMessage, value);
                RaisePropertyChanged(() => EditNote);
                RaisePropertyChanged(() => ShowNoNotesMessage);
            }
        }

        public bool IsConnectedToInternet
        {
            get
            {
                return _isConnectedtoInternet;
            }
            set
            {
                SetProperty(ref _isConnectedtoInternet, value);
            }
        }

        public string UserName => UserGun?.GunName ?? string.Empty;

        /// <summary>
        /// Passes the bundled empty profile image as the default for the helper.
        /// </summary>
        public string UserAvatar => CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(UserGun?.Avatar, "res:empty_profile.png");

        /// <summary>
        /// A note whose message is only whitespace counts as no note.
        /// </summary>
        public bool HasUserNote => UserNote != null && !string.IsNullOrWhiteSpace(UserNote.Message);

        /// <summary>
        /// Each read of a command property builds a new command instance.
        /// </summary>
        public IMvxCommand EditNoteCommand => new MvxCommand(HandleEditNote);

        public IMvxCommand CancelEditNoteCommand => new MvxCommand(HandleCancelEdit);

        public IMvxAsyncCommand UpdateNoteCommand => new MvxAsyncCommand(UpdateUserMessageAsync);

        public string EditButtonText => HasUserNote ? StringResources.EditNotes : StringResources.AddNotes;

        /// <summary>
        /// Combines the base list's ShowNoDataMessage with the absence of an own non-blank note.
        /// </summary>
        public bool ShowNoNotesMessage => ShowNoDataMessage && !HasUserNote;

        public EventNoteViewModel(IMvxMessenger messenger,
                                  IAuthenticationService authenticationService,
                                  IShootService shootService,
                                  IMvxNavigationService navigationService,
                                  IUserInteractionService userInteractionService,
                                  IPushNotificationService pushNotificationService,
                                  IPlatformService platformService,
                                  IConnectivityService connectivityService,
                                  IOfflineCachingService offlineCachingService,
								  IAnalyticsService analyticsService)
                                  : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)

        {
            _messenger = messenger;
            _authenticationService = authenticationService;
            _shootService = shootService;
            _connectivityService = connectivityService;
            _offlineCachingService = offlineCachingService;
        }

        public override void Prepare(Parameter parameter)
        {
            // A null parameter leaves the event id, notes and gun unset.
            if (parameter != null)
            {
                _eventId = parameter.EventId;
                _notes = parameter.Notes;
                UserGun = parameter.UserGun;
            }
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            BuildNoteItems();
            // Reads the current state before subscribing, so the flag is correct even if no change
            // event follows.
            IsConnectedToInternet = _connectivityService.HasInternetConnection;
            // Paired with the unsubscribe in ViewDisappearing, so each appearance adds exactly one
            // handler.
            _connectivityService.InternetConnectionChanged += ConnectionChanged;
        }

        public override void ViewDisappearing()
        {
            _connectivityService.InternetConnectionChanged -= ConnectionChanged;
            base.ViewDisappearing();
        }

        public override Task OnCloseAsync()
        {
            // Publishes before the base close, so listeners receive the note while this view model
            // is still closing.
            PublishResults();
            return base.OnCloseAsync();
        }

        public void PublishResults()
        {
            if (!string.IsNullOrWhiteSpace(UserNote?.Message))
            {
                _messenger.Publish(new NotesMessage(this, UserNote));
            }
        }

        private void HandleEditNote()
        {
            EditNote = !EditNote;
            // Entering edit, the draft becomes the raw stored message (or empty); leaving edit,
            // the current text is wrapped in quotes, e.g. hi becomes "hi".
            NoteMessage = !EditNote ? $"\"{NoteMessage}\"" : UserNote?.Message ?? string.Empty;
        }

        private void BuildNoteItems()
        {
            Loading = true;

            var collection = new MvxObservableCollection<NoteItemViewModel>();

            // Matches the member by the note's gun id against the signed-in user id; a note with a
            // null Gun would throw here. A later ViewAppearing finds no own note in the collection
            // and keeps the note already held.
            UserNote = _notes.FirstOrDefault(item => item.Gun.Id == _authenticationService.UserDetails.UserId) ?? UserNote;

            // The Contains guard is true only when the note was just taken from the collection, so
            // the quoting and removal run once.
            if (UserNote != null && _notes.Contains(UserNote))
            {
                NoteMessage = $"\"{UserNote.Message}\"";
                // Removed so the member's own note is not also listed among the other members'
                // notes.
                _notes.Remove(UserNote);
            }

            foreach (var item in _notes)
            {
                collection.Add(new NoteItemViewModel(item.Gun, item));
            }

            Loading = false;
            Items = collection;
            // Raised explicitly because it is computed and both the new Items and UserNote can
            // change it.
            RaisePropertyChanged(() => ShowNoNotesMessage);
        }

        private void HandleCancelEdit()
        {
            // Resets the draft to the saved text before toggling, so cancelling shows the stored
            // message quoted: saved "hi", typed "hello", cancel shows "hi" in quotes.
            NoteMessage = UserNote?.Message ?? string.Empty;
            HandleEditNote();
        }

        private async Task UpdateUserMessageAsync()
        {
            // The local note takes the new text before any save is attempted, whatever the
            // outcome.
            if (UserNote == null)
            {
                UserNote = new Note(UserGun, NoteMessage);
            }

            else
            {
                UserNote.SetNoteMessage(NoteMessage);
                // Changing the message inside the existing note does not run the UserNote setter,
                // so HasUserNote is raised by hand.
                RaisePropertyChanged(() => HasUserNote);
            }

            try
            {
                IsBusy = true;
                // The path is chosen by the flag kept by ConnectionChanged, not by a fresh
                // connectivity check.
                if (IsConnectedToInternet)
                {
                    AnalyticsService.TrackEvent("EventNote", new Dictionary<string , string>()
                    {
                        {"UserNoteUpdate", "Try to update user note"}
                    });
                    // A false result shows an alert and returns before HandleEditNote, so the
                    // editor stays open.
                    if (!await _shootService.UpdateUserNoteAsync(_eventId, UserNote))
                    {
                        AnalyticsService.TrackEvent("EventNote", new Dictionary<string, string>()
                        {
                            {"UserNoteUpdate", "Failed to update user note"}
                        });
                        UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
                        return;
                    }
                }
                else
                {
                    AnalyticsService.TrackEvent("EventNote", new Dictionary<string , string>()
                    {
                        {"UserNoteUpdate", "Phone offline, user note cached"}
                    });
                    // Offline caching counts as success, so edit mode closes afterwards.
                    await _offlineCachingService.UpdateStoredShootNote(UserNote);
                }
            }
            catch (Exception ex)
            {
                // Any exception from either path is tracked and alerted, and the editor stays
                // open.
                var strings = new Dictionary<string, string>{ { "EventNote", "UpdateUserMessageAsync Exception" }};
                AnalyticsService.TrackError(ex, strings);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
                return;
            }
            finally
            {
                // Runs on every path, including the early returns, so the busy state is always
                // cleared.
                IsBusy = false;
            }

            // Reached only after a successful server update or cache write; this leaves edit mode
            // and quotes the saved text.
            HandleEditNote();
        }

        private void ConnectionChanged(object sender, bool isConnected)
        {
            // Called by the connectivity service only while the view is subscribed.
            IsConnectedToInternet = isConnected;
        }

        /// <summary>
        /// Input for Prepare: the event, the user's gun and the notes to show.
        /// </summary>
        public class Parameter
        {
            public string EventId { get; set; }
            public Gun UserGun { get; set; }
            public ICollection<Note> Notes { get; set; }
        }
    }
}
