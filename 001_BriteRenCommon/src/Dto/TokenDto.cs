/*
 * Token reply with the snake_case keys access_token, token_type and expires_in, the last held as a
 * long.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class TokenDto
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [JsonProperty("expires_in")]
        public long ExpiresIn { get; set; }
    }
}
