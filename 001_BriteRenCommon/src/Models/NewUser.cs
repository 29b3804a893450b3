/*
 * Holds sign-up details as read-only strings fixed when the object is built. The constructor
 * stores each argument as given, so null, empty or untrimmed values reach the DTO unchanged.
 */
namespace BriteRen.Common.Models
{
    /// <summary>
    /// Sign-up details, sent as a NewUserDto.
    /// </summary>
    public class NewUser
    {
        public string FirstName { get; }
        public string LastName { get; }
        public string Email { get; }
        public string Password { get; }
        public string PhoneNumber { get; }
        public string VoucherCode { get; }

        public NewUser(string firstName, string lastName, string email, string password, string phoneNumber,
            string voucherCode)
        {
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Password = password;
            PhoneNumber = phoneNumber;
            VoucherCode = voucherCode;
        }
    }
}
