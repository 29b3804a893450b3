using Newtonsoft.Json;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// Login request body, posted as it is.
    /// </summary>
    public class LoginDetails
    {
        [JsonProperty("email")]
        public string Email { get; }

        [JsonProperty("password")]
        public string Password { get; }

        public LoginDetails(string email, string password)
        {
            Email = email;
            Password = password;
        }
    }
}
