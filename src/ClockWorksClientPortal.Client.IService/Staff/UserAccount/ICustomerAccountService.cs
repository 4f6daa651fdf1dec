/*
 * Contract for staff views of customer accounts: list existing accounts, list pending registration
 * requests, and remove one pending request by its id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Staff.UserAccount;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Staff.UserAccount
{
    public interface ICustomerAccountService
    {
        Task<IList<UserAccountInfoModel>> GetCustomerUserAccountInfosAsync();
        Task<IList<PendingUserAccountRequestModel>> GetPendingUserAccountRegistrationRequestsAsync();
        Task RemovePendingAccountRegistrationAsync(Guid userAccountRequestId);
    }
}
