/*
 * Signs users in, registers them, resets passwords and logs them out against the backend, keeping
 * the current access token and the user details decoded from it in memory. Successful sign-in,
 * registration and password change store the email and password through the secure storage
 * service, keyed by email. When the cached token is missing or invalid, GetTokenAsync signs in
 * again with the stored credentials, so a token can be requested at any time once credentials are
 * stored. REST errors are rethrown as operation-specific exceptions that carry the HTTP status
 * code.
 */
using Newtonsoft.Json;
using RestClient.Standard;
using BriteRen.Common.Dto;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Transformers.Base;
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BriteRen.Common.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly IRestClient _restClient;
        private readonly ISecureStorageService _secureStorageService;
        private readonly ITransformer<TokenDto, Token> _tokenTransformer;
        private readonly ITransformer<NewUserDto, NewUser> _newUserTransformer;

        /// <summary>
        /// Cached token: replaced on each successful sign-in or registration and cleared on logout.
        /// </summary>
        private Token _token;

        /// <summary>
        /// Decoded from the token payload; stays null until a sign-in or registration succeeds.
        /// </summary>
        private UserDetails _userDetails;
        public UserDetails UserDetails => _userDetails;

        public AuthenticationService(IRestClient restClient,
            ISecureStorageService secureStorageService,
            ITransformer<TokenDto, Token> tokenTransformer,
            ITransformer<NewUserDto, NewUser> newUserTransformer)
        {
            _restClient = restClient;
            _secureStorageService = secureStorageService;
            _tokenTransformer = tokenTransformer;
            _newUserTransformer = newUserTransformer;
        }

        public async Task<UserDetails> AuthenticateAsync(string email, string password, CancellationToken cancellationToken = default)
        {
            try
            {
                var loginDetails = new LoginDetails(email, password);
                var response = await _restClient.PostAsync(
                    SharedConfig.Instance.BaseUrl,
                    ServicesResources.AuthenticateUser,
                    loginDetails);
                var serializerSettings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                };
                var responseString = await response.Content.ReadAsStringAsync();
                // An empty body, or a body without an access token, returns null and leaves the
                // cached token and stored credentials as they were.
                if (string.IsNullOrWhiteSpace(responseString))
                {
                    return null;
                }
                var tokenDetails = JsonConvert.DeserializeObject<TokenDto>(responseString, serializerSettings);
                if (tokenDetails.AccessToken != null)
                {
                    _token = _tokenTransformer.Transform(tokenDetails);
                    // Credentials are saved only after a token arrives, so the silent refresh only
                    // replays a password the server accepted.
                    await _secureStorageService.SaveAsync(email, password);

                    return _userDetails = GetUserDetailsFromToken();
                }

                return null;
            }
            catch (RestClientException restClientException)
            {
                // Other exceptions, such as a JSON parse failure, are not wrapped and propagate as
                // they are.
                throw new AuthenticationException(restClientException.Message, restClientException.HttpStatusCode);
            }
        }

        public async Task<Token> GetTokenAsync()
        {
            // The null-coalescing operator binds before the conditional. A cached token whose
            // IsValid is true is reused, while a null or invalid token triggers a fresh sign-in,
            // and that result, possibly null, replaces the cache.
            _token = _token?.IsValid ?? false ? _token : await RefreshAccessTokenAsync();

            return _token;
        }

        public async Task<bool> LogoutAsync(CancellationToken cancellationToken = default)
        {
            var storedId = await _secureStorageService.GetDefaultId();
            // A missing stored id and a failed delete both return false and leave the cached token
            // and user details in place.
            var deleted = storedId != null;
            if (deleted)
            {
                deleted = await _secureStorageService.DeleteAsync(storedId);
            }

            if (deleted)
            {
                _token = null;
                _userDetails = null;
                return true;
            }

            return false;
        }

        public async Task<bool> RegisterAsync(NewUser user, CancellationToken cancellationToken = default)
        {
            try
            {
                var userDto = _newUserTransformer.Transform(user);
                var response = await _restClient.PostAsync(
                    SharedConfig.Instance.BaseUrl,
                    ServicesResources.RegisterUser,
                    userDto);

                var serializerSettings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                };

                var responseString = await response.Content.ReadAsStringAsync();
                if (string.IsNullOrWhiteSpace(responseString))
                {
                    // An empty body gives false; on success the token, stored credentials and user
                    // details are set as in AuthenticateAsync, leaving the new user signed in.
                    return false;
                }
                var tokenDetails = JsonConvert.DeserializeObject<TokenDto>(responseString, serializerSettings);
                if (tokenDetails.AccessToken != null)
                {
                    _token = _tokenTransformer.Transform(tokenDetails);
                    await _secureStorageService.SaveAsync(user.Email, user.Password);

                    _userDetails = GetUserDetailsFromToken();

                    return true;
                }
                return false;
            }
            catch (RestClientException restClientException)
            {
                throw new RegisterUserException(restClientException.Message, restClientException.HttpStatusCode);
            }
            catch (Exception ex)
            {
                // Any failure other than a REST error, such as malformed JSON or a failing storage
                // save, is reported as a failed registration.
                throw new RegisterUserException(ex.Message, default(HttpStatusCode));
            }
        }

        public async Task SendResetPasswordEmailAsync(string email, CancellationToken cancellationToken = default)
        {
            try
            {
                // The email is sent twice: formatted into the resource path template and again as
                // the JSON body.
                var newPassword = new
                {
                    email
                };

                await _restClient.PostAsync(
                    SharedConfig.Instance.BaseUrl,
                    string.Format(ServicesResources.ForgotPassword, email),
                    newPassword);
            }
            catch (RestClientException restEx)
            {
                throw new ResetPasswordException(restEx.Message, restEx.HttpStatusCode);
            }
        }

        public async Task CreateNewPassword(string email, string newPassword, string tempPassword, CancellationToken cancellationToken = default)
        {
            try
            {
                var resetPasswordDetails = new
                {
                    email,
                    newPassword,
                    temporaryPassword = tempPassword
                };

                await _restClient.PostAsync(
                    SharedConfig.Instance.BaseUrl,
                    string.Format(ServicesResources.NewPassword, email),
                    resetPasswordDetails);
                // The stored password changes only after the POST completes without a REST error,
                // so later token refreshes use the new password.
                await _secureStorageService.SaveAsync(email, newPassword);
            }
            catch (RestClientException restEx)
            {
                throw new CreateNewPasswordException(restEx.Message, restEx.HttpStatusCode);
            }
        }

        private async Task<Token> RefreshAccessTokenAsync()
        {
            var password = "";
            // The default stored id is used as the email; with none stored there is nothing to
            // sign in with, and null is returned.
            var email = await _secureStorageService.GetDefaultId();

            if (email == null)
            {
                return null;
            }

            try
            {
                // Any failure while reading the password leaves it empty, and the blank check
                // below turns that into a null token rather than an exception.
                password = await _secureStorageService.GetAsync<String>(email);
            }
            catch (Exception)
            {
            }


            if (string.IsNullOrWhiteSpace(password))
            {
                return null;
            }

            // The result is read from _token, which sign-in sets only on success; otherwise the
            // previous value is returned.
            await AuthenticateAsync(email, password);

            return _token;
        }

        /// <summary>
        /// Reads the user details from the middle (payload) segment of the dot-separated JWT-style
        /// access token: it base64url-decodes that segment, reads the bytes as UTF-8 and
        /// deserializes the JSON.
        /// </summary>
        private UserDetails GetUserDetailsFromToken()
        {
            if (string.IsNullOrWhiteSpace(_token?.AccessToken ?? string.Empty))
            {
                return null;
            }

            // Split the token and get the payload part
            var datasToken = _token.AccessToken.Split('.');

            // Decode the bytes to string
            var userPart = Base64UrlDecode(datasToken[1]);

            if (userPart == null)
            {
                return null;
            }

            var serializerSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };

            // Get the String from the Bytes arrays
            var tokenUser = Encoding.UTF8.GetString(userPart, 0, userPart.Length);

            if (!string.IsNullOrWhiteSpace(tokenUser))
            {
                return JsonConvert.DeserializeObject<UserDetails>(tokenUser, serializerSettings);
            }

            return null;
        }

        /// <summary>
        /// Converts base64url to standard base64 by mapping '-' and '_' back to '+' and '/' and
        /// restoring the padding that base64url omits.
        /// </summary>
        private byte[] Base64UrlDecode(string input)
        {
            if (input == null)
            {
                return null;
            }

            string output = input;

            output = output.Replace('-', '+'); // 62nd character of encoding
            output = output.Replace('_', '/'); // 63rd character of encoding
            // For example, a 22-character segment has remainder 2 and gets '==' to reach 24, and a
            // 23-character one gets '='. A remainder of 1 cannot occur in valid base64, so null is
            // returned.
            switch (output.Length % 4) // Pad with trailing '='s
            {
                case 0: break;
                case 2: output += "=="; break;
                case 3: output += "="; break;
                default: return null;
            }

            return Convert.FromBase64String(output);
        }
    }
}
