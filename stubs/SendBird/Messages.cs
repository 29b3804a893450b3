// Stands in for the SendBird chat SDK: the text and file messages of a channel.
using Newtonsoft.Json.Linq;

namespace SendBird
{
    public class BaseMessage
    {
        internal string SenderId { get; set; }

        /// <summary>
        /// Milliseconds since the Unix epoch, set by the chat server.
        /// </summary>
        public long CreatedAt { get; internal set; }

        /// <summary>
        /// This stub reads only sender, text or file fields, custom type and time, and drops the
        /// server's message_id, channel_url and file_size, though the real SDK's messages expose an
        /// id, channel URL and file size.
        /// </summary>
        internal static BaseMessage FromJson(JToken json)
        {
            if (json == null || json.Type == JTokenType.Null)
            {
                return null;
            }

            BaseMessage message;
            if ((string)json["type"] == "FILE")
            {
                message = new FileMessage
                {
                    Sender = User.FromJson(json["user"]),
                    Url = (string)json["url"],
                    Name = (string)json["name"],
                    Type = (string)json["file_type"],
                    Data = (string)json["data"],
                    CustomType = (string)json["custom_type"]
                };
            }
            else
            {
                message = new UserMessage
                {
                    Sender = User.FromJson(json["user"]),
                    Message = (string)json["message"],
                    CustomType = (string)json["custom_type"]
                };
            }

            message.SenderId = (string)json["user"]?["user_id"];
            message.CreatedAt = (long)json["created_at"];
            return message;
        }
    }

    public class UserMessage : BaseMessage
    {
        public User Sender { get; internal set; }
        public string Message { get; internal set; }
        public string CustomType { get; internal set; }
    }

    public class FileMessage : BaseMessage
    {
        public User Sender { get; internal set; }
        public string Url { get; internal set; }
        public string Name { get; internal set; }

        /// <summary>
        /// The type given when sending (meant as a MIME type).
        /// </summary>
        public string Type { get; internal set; }

        public string Data { get; internal set; }
        public string CustomType { get; internal set; }
    }
}
