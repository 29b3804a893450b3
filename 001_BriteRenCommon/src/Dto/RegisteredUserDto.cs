/*
 * Registration reply. The "access_token" key holds a nested TokenDto object, not the token string
 * itself.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class RegisteredUserDto
    {
        public bool Ok { get; set; }

        public string Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        [JsonProperty("access_token")]
        public TokenDto AccessToken { get; set; }
    }
}
