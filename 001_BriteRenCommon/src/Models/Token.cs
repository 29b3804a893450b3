/*
 * Holds an access token and reports whether it has expired, counting ExpiresIn seconds from the
 * moment the object was constructed in UTC.
 */
using System;

namespace BriteRen.Common.Models
{
    public class Token
    {
        public string AccessToken { get; }
        public string TokenType { get; }
        public long ExpiresIn { get; }
        public DateTime CreatedAt { get; private set; }
        /// <summary>
        /// With ExpiresIn 3600, the token is valid until one hour after construction.
        /// </summary>
        public bool IsValid => CreatedAt.AddSeconds(ExpiresIn) > DateTime.UtcNow;

        public Token(string accessToken, string tokenType, long expiresIn)
        {
            AccessToken = accessToken;
            TokenType = tokenType;
            ExpiresIn = expiresIn;
            CreatedAt = DateTime.UtcNow;
        }
    }
}
