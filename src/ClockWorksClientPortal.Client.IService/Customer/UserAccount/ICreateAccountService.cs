/*
 * Contract that takes a hash context and a user Guid and returns a nullable Guid.
 */
using System;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount
{
    public interface ICreateAccountService
    {
        Task<Guid?> CreateUserAccountAsync(HashContextModel hashContext, Guid userId);
    }
}
