/*
 * Account contract for registration, sign-in, password reset and sign-out. The signed-in user's
 * details are also exposed as a property, and every network call takes an optional cancellation
 * token that defaults to none.
 */
using BriteRen.Common.Models;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IAuthenticationService
    {
        UserDetails UserDetails { get; }

        Task<bool> RegisterAsync(NewUser user, CancellationToken cancellationToken = default(CancellationToken));

        Task<UserDetails> AuthenticateAsync(string email, string password, CancellationToken cancellationToken = default(CancellationToken));

        Task SendResetPasswordEmailAsync(string email, CancellationToken cancellationToken = default(CancellationToken));

        Task CreateNewPassword(string email, string newPassword, string tempPassword, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// The only method here that takes no cancellation token.
        /// </summary>
        Task<Token> GetTokenAsync();

        Task<bool> LogoutAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
