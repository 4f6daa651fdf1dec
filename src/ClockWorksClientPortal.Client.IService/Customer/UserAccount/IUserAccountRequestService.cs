/*
 * Contract for account sign-up requests, either plain or with a redirect URI; both return a
 * success flag and a nullable request id. That id, with a redirect URI, is what resending the
 * verification email takes.
 */
using System;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount
{
    public interface IUserAccountRequestService
    {
        Task<CreateUserAccountRequestResultModel> CreateUserAccountRequestFromUrlAsync(CreateAccountRequestFromUrlModel model);
        Task<CreateUserAccountRequestResultModel> CreateUserAccountRequestAsync(CreateAccountRequestModel model);
        Task ResendCreateUserAccountEmailVerificationNotificationAsync(Guid userAccountRegistrationId, string redirectUri);
    }
}
