/*
 * Holds a user's profile details, converting the account creation Unix timestamp into a DateTime
 * and also keeping the raw value in a private field.
 */
using BriteRen.Common.Helpers;
using System;

namespace BriteRen.Common.Models
{
    public class UserDetails
    {
        private long _userCreationUnix;
        public string UserId { get; }
        public string UserEmail { get; }
        public string UserPhoneNumber { get; }
        public string UserFirstName { get; }
        public string UserLastName { get; }
        public bool IsTempPassword { get; }
        public DateTime UserCreationDate { get; }

        public UserDetails(string userId, string userEmail, string userFirstName, string userLastName,
            bool isTempPassword, long userCreationDate, string userPhoneNumber)
        {
            UserId = userId;
            UserEmail = userEmail;
            UserPhoneNumber = userPhoneNumber;
            UserFirstName = userFirstName;
            UserLastName = userLastName;
            IsTempPassword = isTempPassword;
            _userCreationUnix = userCreationDate;
            // The conversion flag passed here is false, where Shoot and ShootDate pass true for
            // their timestamps.
            UserCreationDate = DateTimeHelper.UnixTimeStampToDateTime(userCreationDate, false);
        }
    }
}
