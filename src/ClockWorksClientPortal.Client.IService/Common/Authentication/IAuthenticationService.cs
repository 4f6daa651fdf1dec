/*
 * Contract for signing in with email and password, returning an outcome and access token, and for
 * signing out.
 */
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication
{
    public interface IAuthenticationService
    {
        Task<LoginResult> LoginAsync(LoginModel loginModel);
        Task LogoutAsync();
    }
}
