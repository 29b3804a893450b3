/*
 * Builds a pickable, sectioned list of the phone's contacts and turns the picked ones into either
 * an invitation flow or a list of new guns. Prepare stores the guns to leave out and the mode.
 * InitialLoad filters the contacts against those guns, asks the gun service which of them are
 * registered, sorts and groups them under letter headers, and ticks earlier picks again. Selection
 * changes refresh SelectedContacts and the enabled state of the confirm command, and ConfirmAsync
 * reads the picked rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using SendBird;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels.Guns
{
    /// <summary>
    /// Phone contacts in A-Z sections, marked when they already use the app. Guns the caller
    /// already has are left out. Confirming either goes on to invite the picked contacts with a
    /// message, or returns them as guns to the screen that asked.
    /// </summary>
    public class ContactsViewModel : BaseListViewModel<BaseItemViewModel, ContactsViewModel.Parameters, ICollection<Gun>>
    {
        public class Parameters
        {
            public List<GroupChannel> GroupChannels { get; set; }

            public ICollection<Gun> Guns { get; set; }

            public bool CreateInvite { get; set; }
        }

        private readonly IContactService _contactService;
        private readonly IGunService _gunService;
        /// <summary>
        /// Guns passed in by the caller; contacts whose email matches one of theirs, ignoring case,
        /// are left out of the list.
        /// </summary>
        private ICollection<Gun> _knownGuns;
        private bool _createInvite;

        /// <summary>
        /// One options object is shared by every contact row, so all avatars are requested as 36 by
        /// 36 rounded images.
        /// </summary>
        public CloudinaryOptions ContactOptions { get; } = new CloudinaryOptions { Height = 36, Width = 36, Rounded = true };

        public override bool MultiSelect => true;

        public IEnumerable<ContactsItemViewModel> SelectedContacts => Items.OfType<ContactsItemViewModel>().Where(item => item.Selected);

        /// <summary>
        /// Enabled only while at least one contact row is ticked. UpdateSelected raises this
        /// property so the button reads that state again.
        /// </summary>
        public IMvxAsyncCommand ConfirmCommand => new MvxAsyncCommand(ConfirmAsync, () => SelectedContacts.Any());

        public ContactsViewModel(
            IContactService contactService,
            IGunService gunService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _contactService = contactService;
            _gunService = gunService;
            CanSelectItem = true;
        }

        public override void Prepare(Parameters parameter)
        {
            _knownGuns = parameter?.Guns;
            _createInvite = parameter?.CreateInvite ?? false;
        }

        /// <summary>
        /// Runs on every return to the screen; contacts picked before are picked again.
        /// </summary>
        public async Task InitialLoad()
        {
            try
            {
                Loading = true;
                // Picks are keyed by EmailPhoneNumber and read from the old Items before those are
                // replaced, which is how a reload keeps them.
                var picked = SelectedContacts.Select(item => item.EmailPhoneNumber).ToList();
                var knownEmails = (_knownGuns ?? new List<Gun>()).Select(gun => gun.Email?.ToLower()).ToList();
                // A contact without an email is always kept, since there is nothing to compare
                // with the known guns.
                var contacts = (_contactService.GetContactsEmails() ?? new List<Contact>())
                    .Where(contact => string.IsNullOrWhiteSpace(contact.Email) || !knownEmails.Contains(contact.Email.ToLower()))
                    .ToList();
                var registered = await _gunService.GetUserContactsAsync(contacts);

                var items = new MvxObservableCollection<BaseItemViewModel>();
                var contactItems = contacts
                    .Select(contact => new ContactsItemViewModel(contact, ContactOptions, registered.Any(user => IsSameContact(user, contact))))
                    .OrderBy(item => item.ContactName, StringComparer.OrdinalIgnoreCase);
                // GroupBy keeps the order of first appearance, so sections follow the sorted
                // names. Every name that lands in "#" joins one section, placed where the first
                // such name sorts; digits sort before letters.
                foreach (var section in contactItems.GroupBy(item => SectionOf(item.ContactName)))
                {
                    items.Add(new SectionItemViewModel { Caption = section.Key });
                    foreach (var item in section)
                    {
                        item.Selected = picked.Contains(item.EmailPhoneNumber);
                        items.Add(item);
                    }
                }

                // Items are swapped in one assignment, and UpdateSelected then publishes the
                // restored picks.
                Items = items;
                UpdateSelected();
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Contacts", "InitialLoad Exception" } });
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                Loading = false;
            }
        }

        protected override Task OnItemSelectAsync(BaseItemViewModel itemViewModel)
        {
            // Section headers cannot be picked.
            return itemViewModel is ContactsItemViewModel ? base.OnItemSelectAsync(itemViewModel) : Task.FromResult(0);
        }

        protected override void UpdateSelected()
        {
            base.UpdateSelected();
            RaisePropertyChanged(() => SelectedContacts);
            RaisePropertyChanged(() => ConfirmCommand);
        }

        private async Task ConfirmAsync()
        {
            var contacts = SelectedContacts.Select(item => item.Contact).ToList();

            // This branch moves on to the invitation screen without closing, so no result is
            // returned from here.
            if (_createInvite)
            {
                AnalyticsService.TrackEvent("Contacts", new Dictionary<string, string> { { "Navigation", "Navigates to Invitation Message screen" } });
                await NavigationService.Navigate<InvitationMessageViewModel, InvitationMessageViewModel.Parameters>(new InvitationMessageViewModel.Parameters
                {
                    InvitationType = InvitationType.Gun,
                    NewContacts = contacts
                });
                return;
            }

            // The guns have no id yet: the screens that invite them treat them as new contacts.
            await CloseWithResultAsync(contacts
                .Select(contact => new Gun(string.Empty, contact.FullName, string.Empty, contact.Avatar, contact.Email,
                    contact.PhoneNumber, false, GunConnected.None, ShootInvitationStatus.Invited))
                .ToList());
        }

        /// <summary>
        /// A contact matches a registered user by email, ignoring case, or by exact phone text. A
        /// blank email or phone on the contact never counts as a match.
        /// </summary>
        private static bool IsSameContact(Contact user, Contact contact)
        {
            return (!string.IsNullOrWhiteSpace(contact.Email) && string.Equals(user.Email, contact.Email, StringComparison.OrdinalIgnoreCase))
                || (!string.IsNullOrWhiteSpace(contact.PhoneNumber) && user.PhoneNumber == contact.PhoneNumber);
        }

        /// <summary>
        /// Names that do not start with a letter go under "#", as in the side index.
        /// </summary>
        private static string SectionOf(string name)
        {
            // Examples: "  bob" trims to 'B' and gives "B"; "4x4 Club" gives "#"; an accented
            // first letter such as "É" is outside A-Z and also gives "#".
            var first = string.IsNullOrWhiteSpace(name) ? '#' : char.ToUpperInvariant(name.Trim()[0]);
            return first >= 'A' && first <= 'Z' ? first.ToString() : "#";
        }
    }
}
