/*
 * Wraps one Contact for display as a list item, deriving its display name, avatar link, fallback
 * contact detail and email-label visibility from that contact. The derived properties read Contact
 * on every access, so the Contact setter raises change notifications for all four of them.
 * ContactName falls back to EmailPhoneNumber, which prefers email over phone. The constructor
 * stores the options and flag before assigning the contact so that those notifications see
 * complete state.
 */
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using MvvmCross;

namespace BriteRen.Common.ViewModels.Guns
{
    public class ContactsItemViewModel : BaseItemViewModel
    {
        private CloudinaryOptions _options;
        private bool _showRegistedUser;
        private Contact _contact;

        public bool ShowRegistedUser
        {
            get => _showRegistedUser;
            set => SetProperty(ref _showRegistedUser, value);
        }

        public Contact Contact
        {
            get => _contact;
            set
            {
                // Avatar, ShowEmailLabel, ContactName and EmailPhoneNumber are computed from
                // Contact, so bindings must be told they changed whenever Contact is replaced.
                SetProperty(ref _contact, value);
                RaisePropertyChanged(() => Avatar);
                RaisePropertyChanged(() => ShowEmailLabel);
                RaisePropertyChanged(() => ContactName);
                RaisePropertyChanged(() => EmailPhoneNumber);
            }
        }

        public string ContactName
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Contact.FullName))
                {
                    return Contact.FullName;
                }

                return EmailPhoneNumber;
            }
        }

        /// <summary>
        /// Passes the contact's avatar, the "res:empty_profile" default and the stored options to
        /// the helper on every read.
        /// </summary>
        public string Avatar => Contact.Avatar.ToCloudinaryUrlWithDefaultImage("res:empty_profile", _options);

        public string EmailPhoneNumber
        {
            get
            {
                // Whitespace-only email counts as missing, so Email " " with PhoneNumber "555"
                // returns "555".
                if (!string.IsNullOrWhiteSpace(Contact?.Email))
                {
                    return Contact?.Email;
                }

                return Contact?.PhoneNumber;
            }
        }

        private bool _nameIsNotEmail =>
            Contact?.FullName != Contact?.Email;

        private bool _nameIsNotPhoneNumber =>
            Contact?.FullName != Contact?.PhoneNumber;

        /// <summary>
        /// Name "Ann", email "a@x", phone "555" and ShowRegistedUser false gives true. A name equal
        /// to the email or phone, or a blank name, gives false.
        /// </summary>
        public bool ShowEmailLabel => !string.IsNullOrWhiteSpace(Contact?.FullName)
            && _nameIsNotEmail
            && _nameIsNotPhoneNumber
            && !ShowRegistedUser;

        public ContactsItemViewModel(Contact contact, CloudinaryOptions options, bool showRegistedUser = true)
        {
            // Assigned before Contact, whose setter raises notifications for Avatar and
            // ShowEmailLabel, which read these values.
            _options = options;
            ShowRegistedUser = showRegistedUser;
            Contact = contact;
        }
    }
}
