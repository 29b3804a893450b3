namespace BriteRen.Common.Models
{
    /// <summary>
    /// A gun asked to join a new syndicate. Id is blank (or the e-mail) until the gun is
    /// registered.
    /// </summary>
    public class GunInvite
    {
        public string Id { get; set; }
        public string Email { get; }
        public string PhoneNumber { get; }
        public bool Organiser { get; }

        public GunInvite(string id, string email, string phoneNumber, bool organiser)
        {
            Id = id;
            Email = email;
            PhoneNumber = phoneNumber;
            Organiser = organiser;
        }
    }
}
