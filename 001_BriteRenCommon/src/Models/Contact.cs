namespace BriteRen.Common.Models
{
    /// <summary>
    /// A person to invite: from the phone's address book, or a registered user returned for it.
    /// </summary>
    public class Contact
    {
        public string FullName { get; }
        public string PhoneNumber { get; }
        public string Email { get; }
        public string Avatar { get; }
        public bool ContactAdded { get; private set; }

        public Contact(string fullName, string phoneNumber, string email)
        {
            FullName = fullName;
            PhoneNumber = phoneNumber;
            Email = email;
        }

        public Contact(string firstName, string lastName, string avatar, string email, string phoneNumber)
            : this($"{firstName} {lastName}".Trim(), phoneNumber, email)
        {
            Avatar = avatar;
        }

        public void SetContactedAdded(bool contactAdded)
        {
            ContactAdded = contactAdded;
        }
    }
}
