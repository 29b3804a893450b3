// Stands in for the SendBird chat SDK: a chat user as the chat server returns it.
using Newtonsoft.Json.Linq;

namespace SendBird
{
    public class User
    {
        public string UserId { get; internal set; }
        public string Nickname { get; internal set; }
        public string ProfileUrl { get; internal set; }

        internal static User FromJson(JToken json)
        {
            if (json == null || json.Type == JTokenType.Null)
            {
                return null;
            }

            return new User
            {
                UserId = (string)json["user_id"],
                Nickname = (string)json["nickname"],
                ProfileUrl = (string)json["profile_url"]
            };
        }
    }
}
