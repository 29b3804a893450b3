using BriteRen.Common.Enum;
using Newtonsoft.Json;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// A user as seen from another user: contact details, connection and shoot invitation status.
    /// </summary>
    public class Gun
    {
        public string Id { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string Avatar { get; private set; }
        public string Email { get; }
        public string PhoneNumber { get; }
        public bool Organiser { get; }
        public string GunLicence { get; }
        public GunConnected Accepted { get; }
        public ShootInvitationStatus Status { get; private set; }

        /// <summary>
        /// The key a shoot invitation sends: the id, else BackupName for a gun picked from contacts.
        /// </summary>
        public string GunId => !string.IsNullOrWhiteSpace(Id) ? Id : BackupName;

        /// <summary>
        /// Stands in for the id of a gun not yet registered: its e-mail, else its phone number.
        /// </summary>
        public string BackupName => !string.IsNullOrWhiteSpace(Email) ? Email : PhoneNumber;

        /// <summary>
        /// First and last name; BackupName when the gun has neither.
        /// </summary>
        public string GunName
        {
            get
            {
                var name = $"{FirstName} {LastName}".Trim();
                return string.IsNullOrWhiteSpace(name) ? BackupName : name;
            }
        }

        public Gun(string id, string firstName, string lastName, string avatar, string email, string phoneNumber,
            bool organiser, GunConnected accepted, ShootInvitationStatus status)
            : this(id, firstName, lastName, avatar, email, phoneNumber, organiser, accepted, status, null)
        {
        }

        [JsonConstructor]
        public Gun(string id, string firstName, string lastName, string avatar, string email, string phoneNumber,
            bool organiser, GunConnected accepted, ShootInvitationStatus status, string gunLicence)
        {
            Id = id;
            FirstName = firstName;
            LastName = lastName;
            Avatar = avatar;
            Email = email;
            PhoneNumber = phoneNumber;
            Organiser = organiser;
            Accepted = accepted;
            Status = status;
            GunLicence = gunLicence;
        }

        public void SetAvatar(string avatar)
        {
            Avatar = avatar;
        }

        public void SetGunStatus(ShootInvitationStatus status)
        {
            Status = status;
        }
    }
}
