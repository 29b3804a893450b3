/*
 * Sign-up data with explicit camelCase keys, including password and voucher code, each sent
 * exactly as set.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class NewUserDto
    {
        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }
    }
}
